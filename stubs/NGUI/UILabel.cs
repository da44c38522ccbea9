// Stand-in for NGUI's UILabel: a widget that keeps the text it shows.
public class UILabel : UIWidget
{
    public string text = "";
}
