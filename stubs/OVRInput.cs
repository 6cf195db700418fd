// Stand-in for the Oculus SDK, not the SDK itself: the headset's buttons answer from what the host
// says is held in this frame.
using System.Collections.Generic;

public static class OVRInput
{
    public enum Button { DpadUp }

    public static readonly HashSet<Button> held = new HashSet<Button>();

    public static bool Get(Button button) => held.Contains(button);
    public static bool GetDown(Button button) => held.Contains(button);
}
