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
        public static void SetCamPosMax(float value) { }
    }
}

namespace GameSparks
{
    public interface IGameSparksTimer { }
    public interface IGameSparksWebSocket { }
}
