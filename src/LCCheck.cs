/// <summary>
/// Level-complete check: set when a level is completed, so that a late fail cannot replace the
/// complete page. UIManager clears it on each load of the menu scene.
/// </summary>
public static class LCCheck
{
    public static bool completed;
}
