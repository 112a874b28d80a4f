/*
 * A text with its rich-text colour tag around it: Color opens the tag, Key is the text and FontEnd
 * closes the tag.
 */
public class ColoredText
{
    public string Color;
    public string Key;
    public string FontEnd;
}
