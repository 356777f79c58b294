/*
 * Drives the main menu through each of its eight entries twice. Each time it checks that the
 * expected screen layout is shown and the main menu layout is gone. It then checks that Back
 * brings back exactly one main menu layout.
 */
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
            for (int i = 0; i < items.Length * 2; i++) // each screen twice: a screen seen again shows its layout once
            {
                app.Tap(items[i % items.Length]);
                string s = app.WaitFor(shows[i % items.Length]);
                Assert.DoesNotContain("LayoutFragmentMenuMain", s);
                Assert.Single(s.Split('\n'), l => l.EndsWith(" " + shows[i % items.Length]));
                // Since i runs to 15, only the first pass presses Старт, and only for its first
                // six entries, up to Топология. The second pass and the last two entries just open
                // the screen.
                if (i < 6) app.Tap("Старт"); // the jobs, without an adapter
                app.Back();
                Assert.Single(app.WaitFor("LayoutFragmentMenuMain").Split('\n'), l => l.Contains("LayoutFragmentMenuMain"));
            }
        }
    }
}
