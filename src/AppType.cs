/// <summary>
/// Two build variants; the first, with value zero, is the default.
/// </summary>
public enum AppType
{
	GooglePlay_iOsFree,
	Amazon_iOsFull
}
