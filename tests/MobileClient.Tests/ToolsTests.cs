/*
 * Drives the editors' scene through a host by pressing, tapping and typing into named targets,
 * then checks what the editors store in player prefs and what the test run spawns from it. Each
 * test gets a freshly reset engine, its own temporary prefs file and a server player for this
 * device who has passed tutorial 0. The helpers chain: PasteGroup or PlaceElement build a group,
 * FinshEdit stores it, pressing StartEditGroup again loads the game, and PlayTheTestRun walks from
 * the loading screen to Gaming. The last two tests build a dynamic font director by hand and tick
 * the engine once to see which characters it requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using Launcher;
using UnityEngine;
using Xunit;

namespace MobileClient.Tests
{
    /// <summary>
    /// The developers' tools: the editors' scene (NinjaEditorMain's menu, the group editor whose
    /// finished group CSEnemyInit plays in the editors' build) and the dynamic font's director.
    /// </summary>
    public class ToolsTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own prefs file, which Dispose deletes.
        /// </summary>
        private readonly string mPrefs = Path.Combine(Path.GetTempPath(), "tools-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Host mHost;

        public ToolsTests()
        {
            // Reset comes first so engine state from an earlier test does not carry over, and the
            // prefs path is set after it.
            Engine.Reset();
            Engine.PlayerPrefsPath = mPrefs;
            mHost = Host.WithStandIn();
            // A returning guest of this device who has passed the first tutorial: the game opens on the menu.
            string device = SystemInfo.deviceUniqueIdentifier.Trim();
            // The trimmed device ID fills both of the player's identifying arguments.
            mHost.Server.Players.Create(0, device, device).PassedTutorials.Add(0);
        }

        public void Dispose()
        {
            // Guarded because tests that stay in the editors' scene can leave PublicHolder or its
            // GlobalData null; the server is disabled before the host is disposed.
            if (PublicHolder.Instance != null && PublicHolder.Instance.GlobalData != null)
            {
                PublicHolder.Instance.GlobalData.DisableServer();
            }
            mHost.Dispose();
            Engine.Reset();
            File.Delete(mPrefs);
        }

        /// <summary>
        /// Fails the test with the host's error text when the target can't be tapped, then advances
        /// one frame so the next step sees the tap's effect.
        /// </summary>
        private void Tap(string target)
        {
            string error;
            Assert.True(mHost.Tap(target, out error), error);
            mHost.Frames(1);
        }

        /// <summary>Opens the editors' scene, clicks the menu's group button and pastes a group into the group editor.</summary>
        private GroupEditor PasteGroup(string group)
        {
            mHost.Start(Scenes.EditorScene);
            mHost.Frames(1);
            Tap("NinjaEditorMain.group");
            GroupEditor editor = GroupEditor.Instance;
            Assert.NotNull(editor);
            // The group text is written straight into the output field, and StartEditGroup parses
            // it from there.
            editor.outPutString.text = group;
            Tap("GroupEditor.StartEditGroup");
            // One frame beyond the one Tap already gave, before the editor is handed back.
            mHost.Frames(1);
            return editor;
        }

        private void Press(string path)
        {
            string error;
            // Same failure reporting as Tap, for a control found by its scene path.
            Assert.True(mHost.Press(path, out error), error);
            mHost.Frames(1);
        }

        private void Type(string path, string text)
        {
            string error;
            // Unlike Tap and Press this advances no frame; the typed text is read when a later
            // press or tap fires.
            Assert.True(mHost.Type(path, text, out error), error);
        }

        /// <summary>The element's button in the item panel, then its settings typed field by field and created.</summary>
        private void PlaceElement(string kind, params string[] values)
        {
            Press("NinjaEditor/GroupEditor/itemS/" + kind);
            // values[i] goes into field values{i}, so a Coin with JB, 40, -20, 1 fills values0 to
            // values3 before CreateElement.
            for (int i = 0; i < values.Length; i++)
                Type("NinjaEditor/GroupEditor/ElementPar/values" + i, values[i]);
            Tap("CSElementPar.CreateElement");
        }

        /// <summary>The editors' test button loaded "Loading": the login, the menu and the play button, to the run.</summary>
        private void PlayTheTestRun()
        {
            // Precondition: the caller has just used one of the editors' test buttons.
            Assert.Equal("Loading", Engine.LoadedLevel);
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300));
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 600));
            // Thirty frames pass after the game scene loads before the play button is tapped.
            mHost.Frames(30);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming, 600));
        }

        [Fact]
        public void AGroupPlacedWithTheElementButtonsAndTypedValuesIsWhatTheTestRunPlaysAtItsPlaces()
        {
            mHost.Start(Scenes.EditorScene);
            mHost.Frames(1);
            Press("NinjaEditor/group");
            Type("NinjaEditor/GroupEditor/identifier", "G3");
            Type("NinjaEditor/GroupEditor/nextDistance", "220");
            // The identifier G3 and next distance 220 are typed first, so the finished string
            // begins with G3 and ends with ?220.
            Tap("GroupEditor.StartEditGroup");
            PlaceElement("Coin", "JB", "40", "-20", "1");
            Assert.Equal("金币", GroupEditor.Instance.parSet.title.text);
            PlaceElement("Knife", "DC", "100", "1", "2", "0", "0");
            PlaceElement("Boomerang", "HXB", "160", "10", "1", "1", "0", "0");
            // The stored string is the identifier, '@', each element's fields joined by commas and
            // ended with ';', then '?' and the next distance.
            Tap("GroupEditor.FinshEdit");
            Assert.Equal("G3@JB,40,-20,1;DC,100,1,2,0,0;HXB,160,10,1,1,0,0;?220", PlayerPrefs.GetString("TestScriptEnemy", string.Empty));

            Tap("GroupEditor.StartEditGroup");
            PlayTheTestRun();
            // Waits for the boomerang, the last element placed, so the coin and blade are out by
            // then.
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<Enemy_Boomerang>() != null, 300));
            Assert.Equal("G3", CSEnemyInit.StrCurLevel);
            // Each at its distance from the one before, with its typed settings.
            CSCoin coin = UnityEngine.Object.FindObjectOfType<CSCoin>();
            CSEnemy_Blade blade = UnityEngine.Object.FindObjectOfType<CSEnemy_Blade>();
            Enemy_Boomerang boomerang = UnityEngine.Object.FindObjectOfType<Enemy_Boomerang>();
            // The disgap values show each element's gap from the previous one: coin 40, blade 100
            // - 40 = 60, boomerang 160 - 100 = 60.
            Assert.Equal(new[] { 40f, -20f, 1f }, new[] { coin.disgap, coin.Height, coin.coinValue });
            Assert.Equal(new[] { 60f, 1f, 2f }, new[] { blade.disgap, blade.Direction, blade.Height });
            Assert.Equal(new[] { 60f, 10f, 1f }, new[] { boomerang.disgap, boomerang.iHeight, boomerang.speed });
        }

        /// <summary>The run's coins once some are out: the shipped levels' ground groups pay 1 a coin, the sky groups 2 (a big coin 0).</summary>
        private List<CSCoin> CoinsOfTheRun()
        {
            // Waits up to 300 frames for a first coin, then returns every coin present at that
            // moment; coins spawned later are not included.
            Assert.True(mHost.FramesUntil(() => UnityEngine.Object.FindObjectOfType<CSCoin>() != null, 300));
            return new List<CSCoin>(UnityEngine.Object.FindObjectsOfType<CSCoin>());
        }

        [Fact]
        public void ALevelTypedAndTestedInTheLevelEditorIsWhatTheTestRunPlays()
        {
            mHost.Start(Scenes.EditorScene);
            mHost.Frames(1);
            Press("NinjaEditor/level");
            Type("NinjaEditor/LevelEditor/currentData", "1@5;");
            Press("NinjaEditor/LevelEditor/test");
            // The level editor's test button stores the typed text unchanged under TestLevel.
            Assert.Equal("1@5;", PlayerPrefs.GetString("TestLevel", string.Empty));

            // Group 5 (sky coins at 20, 40 and 60) in place of the game's ground level.
            PlayTheTestRun();
            // Every coin is worth 2, the sky-group value, so no ground group was played.
            Assert.All(CoinsOfTheRun(), c => Assert.Equal(2, c.coinValue));
            Assert.Equal("skyCoins", CSEnemyInit.StrCurLevel);
        }

        [Fact]
        public void AGameTypedAndTestedInTheGameEditorIsWhatTheTestRunPlays()
        {
            mHost.Start(Scenes.EditorScene);
            mHost.Frames(1);
            Press("NinjaEditor/game");
            Type("NinjaEditor/GameEditor/dataString", "3,4@1,0");
            Press("NinjaEditor/GameEditor/test");
            // Stored unchanged under TestGame before the game loads.
            Assert.Equal("3,4@1,0", PlayerPrefs.GetString("TestGame", string.Empty));

            // Its first level, a sky level (no game of the shipped data starts with one), in scene 1 (no fireflies).
            PlayTheTestRun();
            List<CSCoin> coins = CoinsOfTheRun();
            // No coin worth 1 means none of the coins came from a ground group.
            Assert.DoesNotContain(coins, c => c.coinValue == 1);
            Assert.False(PublicHolder.Instance.GlobalData.isFireFly);
        }

        [Fact]
        public void EveryElementKindOfAPastedGroupIsPlacedFromItsPrefab()
        {
            // Eight different element tags, one of each, ending with a next distance of 60.
            GroupEditor editor = PasteGroup("All@DC,10,1,2,0,0;DZ,20,1,3,0,0;HXB,30,10,1,1,0,0;CL,40,1,1,1,1;YJ,50,0,1,0;"
                + "SL,60,0,1,30,1,1;TC,70,20;XG,80,0,10,10,0,0,0;?60");
            // Every tag is recognised: each element is both listed in allItems and instantiated
            // under elementParent.
            Assert.Equal(8, editor.allItems.Count);
            Assert.Equal(8, editor.elementParent.childCount);
        }

        [Fact]
        public void AGroupFinishedInTheGroupEditorIsWhatTheTestRunSpawns()
        {
            GroupEditor editor = PasteGroup("T1@JB,40,-20,3;JB,100,30,2;?60");
            Assert.Equal(2, editor.allItems.Count);
            // Finishing stores the pasted text unchanged, since its coins are already in x order.
            Tap("GroupEditor.FinshEdit");
            Assert.Equal("T1@JB,40,-20,3;JB,100,30,2;?60", PlayerPrefs.GetString("TestScriptEnemy", string.Empty));

            // The same button now tests the group: the game starts, and the run plays that group only.
            Tap("GroupEditor.StartEditGroup");
            Assert.Equal("Loading", Engine.LoadedLevel);
            Assert.True(mHost.FramesUntil(Host.LoadingWaits, 300));
            Tap("CSCustomerPolicy.ClickAgreePolicy");
            Assert.True(mHost.FramesUntil(() => Engine.LoadedLevel == "Game", 600));
            mHost.Frames(30);
            Tap("CSBtnManager.ClickPlayBtn");
            Assert.True(mHost.FramesUntil(() => PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming, 600));
            // Waits until the ninja has collected at least two coins, so the group's coins have
            // been spawned.
            Assert.True(mHost.FramesUntil(() => CSNinja.singleNinja.CoinTotalNum >= 2, 300));

            Assert.Equal("T1", CSEnemyInit.StrCurLevel);
            List<string> coins = new List<string>();
            foreach (CSCoin coin in UnityEngine.Object.FindObjectsOfType<CSCoin>())
                coins.Add(coin.Height + "/" + coin.coinValue);
            Assert.NotEmpty(coins);
            // The entries "-20/3" and "30/2" come from JB,40,-20,3 and JB,100,30,2.
            Assert.All(coins, c => Assert.Contains(c, new[] { "-20/3", "30/2" }));
        }

        [Fact]
        public void TheGroupEditorExportsPastedElementsLeftToRightAndDropsShortEntries()
        {
            // Out of order, a coin with too few fields and an unknown tag: the export keeps the two
            // whole coins in x order and the distance.
            GroupEditor editor = PasteGroup("T2@JB,100,30,2;JB,40,-20,3;JB,5;XX,1,2?60");
            // JB,5 and the XX entry are dropped, leaving the two whole coins.
            Assert.Equal(2, editor.allItems.Count);
            Tap("GroupEditor.FinshEdit");
            // The export is sorted by x, so the coin at 40 comes before the coin at 100.
            Assert.Equal("T2@JB,40,-20,3;JB,100,30,2;?60", editor.outPutString.text);
            // After finishing, the start button's label changes to the group test text.
            Assert.Equal("Test Group!", editor.startOrTest.text);
        }

        [Fact]
        public void TheLevelAndGameEditorsWriteBackWhatTheyResolveAndTheirTestsClearTheGroupTest()
        {
            mHost.Start(Scenes.EditorScene);
            mHost.Frames(1);
            NinjaEditorMain menu = (NinjaEditorMain)Host.FindLive("NinjaEditorMain");
            Tap("NinjaEditorMain.level");
            mHost.Frames(1);
            LevelEditor level = (LevelEditor)Host.FindLive("LevelEditor");
            // Two groups: the first is resolved as REPEAT and the second as SPEEDUP.
            level.currentData.text = "3@1,2;-1@2;";
            Tap("LevelEditor.resolver");
            Assert.Equal(new[] { GroupType.REPEAT, GroupType.SPEEDUP }, level.allGroup.ConvertAll(g => g._type).ToArray());
            // Clearing the field first shows that create rebuilds the text from allGroup and
            // doesn't just keep what was typed.
            level.currentData.text = string.Empty;
            Tap("LevelEditor.create");
            Assert.Equal("3@1,2;-1@2;", level.currentData.text);

            // The game editor: "levels@scenes" pairs, written back the same.
            Tap("NinjaEditorMain.game");
            mHost.Frames(1);
            // Opening the game editor hides the menu's lev object.
            Assert.False(menu.lev.activeSelf);
            NinjaGameEditor game = (NinjaGameEditor)Host.FindLive("NinjaGameEditor");
            game.dataString.text = "1,2@4,5";
            Tap("NinjaGameEditor.resolve");
            // Two comma-separated levels give two entries in GameData.
            Assert.Equal(2, game.GameData.Count);
            game.dataString.text = string.Empty;
            Tap("NinjaGameEditor.create");
            Assert.Equal("1,2@4,5", game.dataString.text);

            // A group left from the group editor is cleared by either test, so the run plays the level or game.
            PlayerPrefs.SetString("TestScriptEnemy", "T1@JB,40,-20,3;?60");
            Tap("NinjaGameEditor.TestGame");
            Assert.Equal("1,2@4,5", PlayerPrefs.GetString("TestGame", string.Empty));
            // The fallback "left" would come back if the key were deleted, so this checks the key
            // now holds an empty string.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("TestScriptEnemy", "left"));
            Assert.Equal("Loading", Engine.LoadedLevel);
        }

        private static SpriteText Label(string name, Transform parent)
        {
            // Creates a label object with a MeshRenderer that has a shader-less material and is
            // disabled before SpriteText is added.
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material((Shader)null);
            renderer.enabled = false;
            return go.AddComponent<SpriteText>();
        }

        private static DynamicFontDirector Director(Font font)
        {
            // The shared dynamic material is set before the director is created; the tests then
            // expect registered labels to use this same material.
            ShareData.DynamicMaterialData = new Material((Shader)null);
            DynamicFontDirector director = new GameObject("FontDirector").AddComponent<DynamicFontDirector>();
            director.RenderFont = font;
            // ClearAllFonts runs after RenderFont is assigned, so the director starts with no
            // pending requests.
            director.ClearAllFonts();
            return director;
        }

        [Fact]
        public void TheFontDirectorRequestsEachSizeAndStyleGroupAndRebuildsItsLabelsAndLists()
        {
            Font font = new Font("dynamic");
            DynamicFontDirector director = Director(font);
            SpriteText title = Label("Title", null);
            UIScrollList list = new GameObject("List").AddComponent<UIScrollList>();
            SpriteText row = Label("Row", list.transform);
            // ForceUpdate lets the list take in its Row child before the list is registered.
            list.ForceUpdate();
            director.RegistSpriteText(title);
            director.RegistScrollList(list);

            FontRequestData small = new FontRequestData { Size = 16, FontStyle = FontStyle.Normal };
            FontRequestData bold = new FontRequestData { Size = 24, FontStyle = FontStyle.Bold };
            // Three requests over two size and style pairs: 16 Normal with the first text, and 24
            // Bold with the first text and "Go".
            director.RequestFont(small, "忍者");
            director.RequestFont(bold, "忍者");
            director.RequestFont(bold, "Go");
            // A single tick processes every pending request and rebuilds the registered label and
            // list.
            Engine.Tick(Host.FrameTime);

            CharacterInfo info;
            Assert.True(font.GetCharacterInfo('者', out info, 16, FontStyle.Normal));
            Assert.True(font.GetCharacterInfo('者', out info, 24, FontStyle.Bold));
            Assert.True(font.GetCharacterInfo('o', out info, 24, FontStyle.Bold));
            // 'o' was only requested at 24 Bold, so the font doesn't hold it at 16 Normal.
            Assert.False(font.GetCharacterInfo('o', out info, 16, FontStyle.Normal));
            Assert.Same(ShareData.DynamicMaterialData, title.MaterialData);
            // After the rebuild the title label reports itself as visible.
            Assert.True(title.isVisible);
            Assert.Same(ShareData.DynamicMaterialData, row.MaterialData);
        }

        [Fact]
        public void TheFontDirectorSkipsAStringWhoseFirstCharacterTheFontHoldsAtThatSizeAndStyle()
        {
            Font font = new Font("dynamic");
            DynamicFontDirector director = Director(font);
            // The font already holds the first character of the coming text at 16 Normal.
            font.RequestCharactersInTexture("忍", 16, FontStyle.Normal);

            director.RequestFont(new FontRequestData { Size = 16, FontStyle = FontStyle.Normal }, "忍者");
            director.RequestFont(new FontRequestData { Size = 16, FontStyle = FontStyle.Bold }, "忍者");
            Engine.Tick(Host.FrameTime);

            CharacterInfo info;
            // The 16 Normal request was skipped because its first character was already there, so
            // its second character never got added; the Bold request with the same text was still
            // processed.
            Assert.False(font.GetCharacterInfo('者', out info, 16, FontStyle.Normal));
            Assert.True(font.GetCharacterInfo('者', out info, 16, FontStyle.Bold));
        }
    }
}
