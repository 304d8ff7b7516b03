using System.Windows.Forms;
using Xunit;

namespace DragonTrap.Tests
{
    public class EndingTests
    {
        [Fact]
        public void EndDoorRunsTheEndingTextAndTheScrollingEndingToTheCreditsAndBackToTheLogo()
        {
            GameEngine engine = Harness.Start();
            try
            {
                GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
                engine.RunUntil<GameMap>();
                GameEngine.Framework.ChangeScene("*END", 0);
                for (int i = 0; i < 10 && !(engine.Scene() is EndingScene); i++) engine.Press(Keys.Space, 30);
                EndingScene ending = engine.RunUntil<EndingScene>();
                ScrollLayer cloud = (ScrollLayer)Harness.Get(ending, "cloudLayer");
                ScrollLayer castle = (ScrollLayer)Harness.Get(ending, "castleLayer");
                engine.RunUntil<CreditsScene>(3000);
                // The castle has scrolled past its whole 458-pixel width once and on; the clouds,
                // at half its speed, went farther than their width and came back round.
                Assert.True(castle.X < -458);
                Assert.InRange(cloud.X, -458, 0);
                Assert.NotEqual(0, cloud.X);
                engine.RunUntil<LogoScene>(6000);
            }
            finally { engine.Stop(); }
        }
    }
}
