// Stand-in for the Welririx platform: the close/answer callback an applet hands to a child view.
namespace Welririx.UI.Web.Events
{
    public delegate Welririx.Core.Result EventDelegate(params object[] args);
}
