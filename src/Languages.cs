/// <summary>
/// Selectable languages; the first member has the default value zero.
/// </summary>
public enum Languages
{
	EN,
	RU,
	AL,
	AR,
	CN,
	DE,
	DK,
	ES,
	FL,
	FR,
	ID,
	IL,
	IN,
	IT,
	JP,
	KR,
	MY,
	NL,
	PH,
	PL,
	PT,
	RO,
	SE,
	TH,
	TR,
	UA,
	VN,
}
