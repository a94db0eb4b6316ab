/// <summary>
/// Перечисление иконок для ячеек
/// </summary>
public enum EBoxIcon
{
    /// <summary>
    /// The settings screen offers only None, Number and Logo.
    /// </summary>
    None = 0,
    Number = 1,
    Icon = 2,
    IconColored = 3,
    Logo = 4
}
