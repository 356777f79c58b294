using Xunit;

namespace IXBENEX.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainMenuOpensEachScreenAndBackReturns()
        {
            using var app = new App();
            string[] items = { "Сервис", "Диагностика", "Адрес", "Тест", "Прогон оборудования", "Топология", "Настройки", "О программе" };
            string[] shows = { "L7", "diagnostic_fr_content", "LayoutAddress", "mLayOut", "L2", "topology_child", "menu_layout", "LayoutAbout" };
            for (int i = 0; i < items.Length; i++)
            {
                app.Tap(items[i]);
                Assert.DoesNotContain("LayoutFragmentMenuMain", app.WaitFor(shows[i]));
                app.Back();
                app.WaitFor("LayoutFragmentMenuMain");
            }
        }
    }
}
