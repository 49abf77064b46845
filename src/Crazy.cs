namespace Crazy
{
    /// <summary>The crazy (rage) mode of a weapon, as the weapon settings number it.</summary>
    public enum CrazyMode
    {
        None = 0,
        Fkzzd = 1,
        Sry = 2,
        Ltwj = 3
    }
}
