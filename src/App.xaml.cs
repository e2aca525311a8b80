using System.Windows;

namespace Skyrim_Alchemy_By_Belnoto
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
