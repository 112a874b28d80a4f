/*
 * An event a node card can hold: the event id, its weight when the card's event is rolled, the
 * stamina it costs, and whether the id is taken from the map's card event group instead.
 */
public class GameEvent
{
    public string sepcaleventId;
    public float percent;
    public int costStima;
    public bool UseGroupEvent;
}
