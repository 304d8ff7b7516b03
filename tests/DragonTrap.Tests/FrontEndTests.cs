using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class FrontEndTests
    {
        [Fact]
        public void LogoComesFirstAndAKeyLeadsToTheTitleAndTheMenu()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.Frames(2);
                Assert.IsType<LogoScene>(engine.Scene());
                engine.Press(Keys.Space);
                engine.RunUntil<TitleScene>(200);
                engine.Press(Keys.Return);
                engine.RunUntil<OptionsScene>(60);
            }
            finally { engine.Stop(); }
        }
    }
}
