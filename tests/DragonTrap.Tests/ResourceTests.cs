/*
 * Checks that assets load without any message box: each object the factory builds for every type
 * and colour swap, every sound and song, and every shop listed in Info.shops.txt. The watcher
 * closes each box and keeps its text in Harness.Messages, so an empty list means nothing failed to
 * load.
 */
using System;
using Xunit;

namespace DragonTrap.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EveryObjectTheFactoryBuildsFindsItsImages()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                int built = 0;
                foreach (ObjectType type in Enum.GetValues(typeof(ObjectType)))
                {
                    foreach (ColorSwaps color in Enum.GetValues(typeof(ColorSwaps)))
                    {
                        GameObject o = ObjectFactory.CreateObjectOfType(type, color, Direction.Left, "", 0);
                        // The factory returns null for combinations it does not build, and those
                        // are skipped.
                        if (o == null) continue;
                        built++;
                        // One frame runs after each build before the messages are checked.
                        engine.Frames(1);
                        Assert.Empty(Harness.Messages);
                    }
                }
                // More than 60 builds keeps the test from passing when the factory builds almost
                // nothing.
                Assert.True(built > 60);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void EverySoundLoadsAndEverySongFindsItsFileAndLoopPoints()
        {
            GameEngine engine = Harness.Start();
            try
            {
                foreach (SoundEffects sound in Enum.GetValues(typeof(SoundEffects)))
                {
                    // Nothing is skipped; every other sound is played once.
                    if (sound != SoundEffects.Nothing) engine.PlaySound(sound);
                }
                foreach (Songs song in Enum.GetValues(typeof(Songs)))
                {
                    engine.PlayMusic(song);
                    // The song is read even for None, which is then skipped before the checks.
                    Music music = (Music)Harness.Get(engine, "currentSong");
                    if (song == Songs.None) continue;
                    Assert.Equal(song, music.Song);
                    // Each song's end position lies after its loop point.
                    Assert.True(music.EndPosition > music.LoopPosition);
                }
                Assert.Empty(Harness.Messages);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void EveryShopLoadsItsItems()
        {
            GameEngine engine = Harness.Start();
            try
            {
                engine.NewGame();
                foreach (string line in GameEngine.ReadTextFile("Info.shops.txt", true, false))
                {
                    // Each line has the form name=item;item;... so a line with three parts after
                    // "=" must give a shop with three items.
                    Shop shop = new Shop(line.Split('=')[0]);
                    Assert.Equal(line.Split('=')[1].Split(';').Length, ((ShopItem[])Harness.Get(shop, "items")).Length);
                }
                Assert.Empty(Harness.Messages);
            }
            finally { engine.Stop(); }
        }
    }
}
