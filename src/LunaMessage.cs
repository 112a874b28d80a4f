/*
 * The network message manager; FacadeMgr creates it only when networking is on. It has no work of
 * its own beyond the manager start.
 */
public class LunaMessage : ManagerBase
{
}
