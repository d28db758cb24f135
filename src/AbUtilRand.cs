/// <summary>
/// Random numbers for the chance rolls of the skills.
/// </summary>
public static class AbUtilRand
{
    private static System.Random random = new System.Random();

    /// <summary>
    /// A number from min up to max.
    /// </summary>
    public static float RandRange(float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }
}

namespace Core
{
}
