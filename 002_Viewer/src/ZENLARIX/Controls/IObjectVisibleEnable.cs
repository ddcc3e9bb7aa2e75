/*
 * Contract for a named object whose visibility and enabled state can be changed.
 */
using System.Windows.Forms;

namespace ZENLARIX.Controls
{
    public interface IObjectVisibleEnable
    {
        string Name { get; set; }
        bool IsVisible { get; set; }
        bool IsEnable { get; set; }
    }

}
