using System.Windows;

namespace FenteTia.CommonControls.Notification;

/// <summary>
/// NotificationWindow.xaml 的交互逻辑
/// </summary>
public partial class NotificationWindow : Window
{
    public NotificationWindow()
    {
        // Loads the XAML layout; named elements stay null until this runs.
        InitializeComponent();
    }
}
