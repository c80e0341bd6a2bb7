/// <summary>
/// Orders for OrderlyDelegate.AddOrderDelegate: FIRST runs before every other order, LAST after.
/// </summary>
public static class OrderlyDelegateType
{
	public const int FIRST = 0;
	public const int LAST = 100;
}
