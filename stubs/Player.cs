// Stand-in for the Unity engine's player: its part of a start.
public static class Player
{
    public static void Main() => new UnityEngine.GameObject().AddComponent<Selrifen.Code.Launcher.Launcher>();
}
