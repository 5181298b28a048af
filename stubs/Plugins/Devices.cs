// Stand-ins for the gamepad plug-ins: XInputDotNetPure (a gamepad is a device; the stand-in keeps
// the last vibration asked for) and the XboxCtrlrInput namespace, which only a using line names.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class GamePad
    {
        public static float LeftMotor { get; private set; }
        public static float RightMotor { get; private set; }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            LeftMotor = leftMotor;
            RightMotor = rightMotor;
        }
    }
}

namespace XboxCtrlrInput { internal sealed class NamespaceAnchor { } }
