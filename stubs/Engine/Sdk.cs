// Stand-ins for the SDKs the game names: the touch-camera asset (BitBenderGames) and the GameSparks SDK.
namespace BitBenderGames
{
    public static class TouchInputController
    {
        public static bool isInMenu;
        public static bool isDragging;
    }

    public static class MobileTouchCamera
    {
        public static float CamPosMax { get; private set; }
        public static void SetCamPosMax(float value) => CamPosMax = value;
    }
}

namespace GameSparks
{
    public interface IGameSparksTimer { }
    public interface IGameSparksWebSocket { }
}

// only named by using directives in src
namespace GameSparks.Api { internal static class ApiNamespace { } }
namespace GameSparks.Core { internal static class CoreNamespace { } }
