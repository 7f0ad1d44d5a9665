// Stand-in for the Unity player: the engine's part of a start.
public static class Player
{
    public static void Main() => new UnityEngine.GameObject().AddComponent<Selrifen.Code.Launcher.Launcher>();
}
