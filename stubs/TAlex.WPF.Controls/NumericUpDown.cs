// Stand-in for TAlex.WPF.Controls.NumericUpDown (not served): a plain control, compile-only here
// (WPF does not run under Mono).
using System.Windows.Controls;

namespace TAlex.WPF.Controls
{
    public class NumericUpDown : Control
    {
    }
}
