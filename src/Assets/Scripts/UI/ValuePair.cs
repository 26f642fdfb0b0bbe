// A computed tile value and the text that shows how it is made (TileEntry).
public class ValuePair
{
    public float Value;
    public string Text;

    public ValuePair(float value, string text)
    {
        Value = value;
        Text = text;
    }
}
