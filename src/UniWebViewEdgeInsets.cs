/// <summary>
/// A simple struct denotes a rectangle with four edge numbers, similar to Unity's `Rect` class.
/// </summary>
/// <remarks>
/// The insets usually leaves its four edges of the view without the support of the web view to have enough room for user
/// interaction part of the web view.
/// </remarks>
[System.Serializable]
public class UniWebViewEdgeInsets
{
	/// <summary>
	/// Top edge a web view's loaded web page.
	/// </summary>
	public int top;
	/// <summary>
	///  Left edge a web view's loaded web page.
	/// </summary>
	public int left;
	/// <summary>
	///  Bottom edge a web view's loaded web page.
	/// </summary>
	public int bottom;
	/// <summary>
	///  Right edge a web view's loaded web page.
	/// </summary>
	public int right;
	/// <summary>
	/// Construct a rectangle UniWebViewEdgeInsets with given four numbers.
	/// </summary>
	/// <param name="aTop">Top edge a web view's loaded web page.</param>
	/// <param name="aLeft">Left edge a web view's loaded web page.</param>
	/// <param name="aBottom">Bottom edge a web view's loaded web page.</param>
	/// <param name="aRight">Right edge a web view's loaded web page.</param>
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		// Order is top, left, bottom, right, not Rect's x, y, width, height.
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
	public override int GetHashCode ()
	{
		// Equal insets have equal sums, so they share a hash; (1,2,3,4) and (4,3,2,1) both sum to
		// 10.
		return (top + left + bottom + right).GetHashCode ();
	}
	public override bool Equals (object obj)
	{
		// Runtime types must match exactly, so a subclass instance never equals a base instance.
		if (obj == null || GetType () != obj.GetType()) {
			return false;
		}
		UniWebViewEdgeInsets rect = (UniWebViewEdgeInsets)obj;
		return top == rect.top && left == rect.left && bottom == rect.bottom && right == rect.right;
	}
	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// Compares the four edges by value, not by reference.
		return inset1.Equals(inset2);
	}
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !inset1.Equals(inset2);
	}
}
