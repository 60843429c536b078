// Replacement for XScripts' float extension: Clamp(min, max) as an extension method.
namespace XScripts
{
    public static class FloatExtensions
    {
        public static float Clamp(this float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
