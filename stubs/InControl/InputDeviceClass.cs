// Stand-in for InControl's InputDeviceClass (InControl asset, not available here): the kind of device a binding belongs to.
namespace InControl
{
    public enum InputDeviceClass
    {
        Unknown,
        Keyboard,
        Mouse,
        Controller,
        Stick
    }
}
