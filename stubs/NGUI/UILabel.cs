// Stands in for the NGUI UI library: a text widget.
public class UILabel : UIWidget
{
	public string text = "";
}
