// The project's replacement for the GenericHid HID library: the window only creates one.
namespace GenericHid
{
    public sealed class Debugging
    {
    }
}
