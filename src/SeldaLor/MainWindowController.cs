/*
 * Window controller with no behaviour beyond the WindowController base class.
 */
namespace SeldaLor
{
    public class MainWindowController : WindowController
    {
    }
}
