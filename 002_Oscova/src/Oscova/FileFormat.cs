namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Choice between binary and text file formats.
    /// </summary>
    public enum FileFormat
    {
        Binary,
        Text
    }
}
