/// <summary>
/// The four kinds of background music: normal, fever, cut-in and title.
/// </summary>
public enum BGMType
{
    Normal,
    Fever,
    CutIn,
    Title
}
