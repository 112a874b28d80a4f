/*
 * One row of Configs/Configs: which ConfigInfo property (Container) is filled with the table at
 * Path, read as rows of the class named ClassName.
 */
public class Config : ConfigBase
{
    public string ClassName;
    public string Container;
    public string Path;
}
