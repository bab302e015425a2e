// Stands in for the NGUI UI library: the panel clipping modes.
public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
		ConstrainButDontClip,
	}
}
