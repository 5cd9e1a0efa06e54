public enum GameState
{
    Running,
    Finished,
}

/// <summary>
/// The HUD's Touch and GSensor are the settings' Drag and Gyroscope. The values index two-sprite
/// arrays.
/// </summary>
public enum ControllerType
{
    Drag = 0,
    Gyroscope = 1,
    Touch = Drag,
    GSensor = Gyroscope,
}

public static class GameStateManager
{
    public static System.Action onChangeControllerType;
    private static ControllerType _controllerType;
    public static ControllerType controllerType
    {
        get { return _controllerType; }
        set
        {
            _controllerType = value;
            if (onChangeControllerType != null)
            {
                onChangeControllerType();
            }
        }
    }

    public static bool enableMusic = true;
    public static bool enableSound = true;
    public static GameState state = GameState.Finished;
}
