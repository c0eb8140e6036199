/*
 * Adjust SDK environments: Sandbox is 0 and the default, and Production is 1.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment {
        Sandbox,
        Production
    }
}
