/*
 * Drives the Battle and Training scenes through host input commands and engine frame stepping. It
 * checks round and match flow, payouts, touch and pad steering, the dismiss collider, pickups,
 * coin collection and the training guide. It also builds GameState and SpawnManager by hand to
 * check their rules directly. Battle, Play and Touch are shared helpers. Battle starts the scene
 * past its help page. Play waits for a round's playStartEvent and returns that round's gyros.
 * Touch feeds one touch phase for a single frame. A gyro loses when it is moved to Out.
 */
using System.Collections.Generic;
using System.Linq;
using Fancy;
using Gyro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GyroBattleTests
    {
        /// <summary>
        /// Moving a gyro here makes IsAlive false within two frames, which is how these tests pick
        /// a round's losers.
        /// </summary>
        static readonly Vector3 Out = new Vector3(30f, 0f, 0f);

        // Battle after the first-play help page's tap; with brains, a match of those instead of the scene's default.
        static GameManager Battle(params GameSettings.GyroBrain[] brains)
        {
            World.Fresh();
            if (brains.Length > 0)
            {
                // The settings are replaced before Start so that the scene builds one player per
                // brain, each named after its brain and each using gyro "1".
                GameSettings.activeSettings = ScriptableObject.CreateInstance<GameSettings>();
                GameSettings.activeSettings.playerList.AddRange(brains.Select(b => new GameSettings.PlayerInfo { name = b.ToString(), brain = b, gyroId = "1" }));
            }
            Host.Program.Start("Battle");
            Host.Program.Command("touch");
            return World.Find<GameManager>();
        }

        // Runs until the next round's play starts; its gyros, the player's first.
        static List<GyroController> Play(GameManager gm)
        {
            bool playing = false;
            // The listener must be added before running, because the flag only changes when the
            // next round's play begins. RunUntil returns false if 8 seconds of game time pass
            // first.
            gm.playStartEvent.AddListener(() => playing = true);
            Assert.True(Engine.RunUntil(() => playing, 8f));
            return gm.gyroRuntimeList.Items;
        }

        static void Touch(TouchPhase phase)
        {
            // Every touch lands on the same fixed screen point.
            Input.SetTouch(phase, new Vector2(500f, 900f));
            Engine.Frame();
        }

        [Fact]
        public void MatchRunsRoundsUntilOneSideWinsTwiceThenPlaysAgainOrGoesToTheMenu()
        {
            World.Fresh("Battle");
            GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            // The GameManager stays disabled until the help page is tapped away.
            Assert.False(gm.enabled);
            Host.Program.Command("touch");
            // The player wins rounds 1 and 3 and loses round 2, and coins stay at 0 until the
            // match ends.
            string[] want = { "Round 1: PlayerWin, coins 0", "Round 2: PlayerLose, coins 0", "Round 3: PlayerWin, coins 0" };
            for (int round = 0; round < 3; round++)
            {
                List<GyroController> gyros = Play(gm);
                Assert.Equal(new[] { "Player", "AI", "AI" }, gyros.Select(g => g.tag));
                // In rounds 0 and 2 the two AI gyros are the losers. In round 1 (round == 1) the
                // player is the loser.
                List<GyroController> losers = gyros.Where(g => g.CompareTag("Player") == (round == 1)).ToList();
                losers.ForEach(g => g.transform.position = Out);
                Engine.RunFrames(2);
                // Exactly the gyros that were moved out stop counting as alive.
                Assert.All(gyros, g => Assert.Equal(!losers.Contains(g), g.IsAlive()));
                Assert.True(Engine.RunUntil(() => World.Text("RoundResult") == want[round], 8f), World.Text("RoundResult"));
                Assert.Equal(round + 1, gm.currentRound.Value);
            }
            // Two player wins end the match after round 3. Three more seconds of running prove
            // that no fourth round starts.
            Assert.True(Engine.RunUntil(() => World.Active("GameOverPanel"), 4f));
            Engine.RunSeconds(3f);
            Assert.Equal(3, gm.currentRound.Value);

            // Playing again reloads Battle with a new GameManager that is enabled at once and
            // starts again at round 1.
            Host.Program.Command("press PlayAgainButton");
            GameManager again = World.Find<GameManager>();
            Assert.True(again != gm && again.enabled);
            Assert.Equal(("Battle", 1), (SceneManager.GetActiveScene().name, again.currentRound.Value));
            again.GoToMainMenu();
            Engine.RunFrames(2);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(true, 101)]
        [InlineData(false, 11)]
        public void AFinishedMatchPaysTheWinOrLoseCoinsPlusTheCollectedOnesIntoTheSave(bool win, int paid)
        {
            World.Fresh("Battle");
            Host.Program.Command("touch");
            GameManager gm = World.Find<GameManager>();
            // One collected coin is added to each payout: win 101 = 100 + 1, lose 11 = 10 + 1.
            World.Find<CoinManager>().collectCoinCount.ApplyChange(1);
            for (int round = 0; round < 2; round++)
            {
                // The same side loses twice in a row, so the match ends after two rounds. When win
                // is true the AI gyros fall, otherwise the player does.
                Play(gm).Where(g => g.CompareTag("Player") != win).ToList().ForEach(g => g.transform.position = Out);
            }
            Assert.True(Engine.RunUntil(() => World.Active("GameOverPanel"), 8f));
            Assert.Equal((win ? "You win" : "You lose", "+" + paid), (World.Text("Result"), World.Text("Coins")));
            // Recreating UserData reads it back from the file, which proves the payout was written
            // to the save and not only held in memory.
            UserData.Destroy();
            UserData.Create();
            Assert.Equal(paid, UserData.Instance.GetCoins());
        }

        [Fact]
        public void PlayerGyroFollowsAHeldTouchAlongItsArrowOrThePad()
        {
            GameManager gm = Battle();
            GyroController player = Play(gm)[0];
            Vector3 from = player.transform.position;
            Vector3 arrow = player.movement.ArrowDirection;
            // By the time the held touch has ended, dragging is over and the gyro has moved more
            // than 0.5 units within 15 degrees of its arrow.
            Host.Program.Command("touch 500 900 1");
            Assert.False(player.movement.isDragging);
            Vector3 moved = player.transform.position - from;
            Assert.True(moved.magnitude > 0.5f && Vector3.Angle(moved, arrow) < 15f, moved + " along " + arrow);

            // The pad control type is saved first, so the reloaded match gives the player a
            // PlayerPadController.
            UserData.Instance.SetControlType(UserData.kControlTypePad);
            gm.PlayAgain();
            Engine.Frame();
            player = Play(World.Find<GameManager>())[0];
            Assert.NotNull(player.GetComponent<PlayerPadController>());
            from = player.transform.position;
            // Holding the stick along +x for half a second moves the gyro more than 0.5 units in x
            // and less than 0.05 units in z.
            Host.Program.Command("tap PadStick.Hold 1 0");
            Engine.RunSeconds(0.5f);
            Host.Program.Command("tap PadStick.Release");
            Assert.False(player.movement.isDragging);
            moved = player.transform.position - from;
            Assert.True(moved.x > 0.5f && Mathf.Abs(moved.z) < 0.05f, moved.ToString());
        }

        [Fact]
        public void GyrosFallenOntoTheDismissColliderAreDestroyedAndItStays()
        {
            List<GyroController> gyros = Play(Battle());
            DismissCollider dismiss = World.Find<DismissCollider>();
            // The player's gyro (index 0) is skipped, and each AI gyro is dropped onto the
            // collider in turn.
            foreach (GyroController gyro in gyros.Skip(1))
            {
                gyro.transform.position = dismiss.transform.position;
                Engine.RunFrames(2);
                // A destroyed Unity object compares false, so this asserts the gyro was destroyed
                // while the collider itself survives.
                Assert.False(gyro);
                Assert.True(dismiss);
            }
        }

        [Fact]
        public void PickupsSpawnOnScheduleAndReinforceScalesThenRestoresPower()
        {
            GameManager gm = Battle(GameSettings.GyroBrain.Player, GameSettings.GyroBrain.Idle);
            // Narrowing the database to Reinforce makes every spawned pickup a Reinforce.
            gm.pickupDatabase.pickupList.RemoveAll(p => !(p is Reinforce));
            GyroMovement player = Play(gm)[0].movement;
            float power = player.dragPower, torque = player.maxTorque, top = player.topSpeed;
            // The first pickup appears between 4.9 and 5.1 seconds after play starts, at one of
            // the PickupSpawn children.
            Engine.RunSeconds(4.9f);
            Assert.Null(World.Find<Pickup>());
            Engine.RunSeconds(0.2f);
            Pickup first = World.Find<Pickup>();
            Assert.Contains(first.transform.position, Fancy.Utilities.LoadChildren(GameObject.Find(Tags.PickupSpawn).transform).Select(t => t.position));

            // Placing the gyro 0.5 units below the pickup overlaps them.
            player.transform.position = first.transform.position - new Vector3(0f, 0.5f, 0f);
            Engine.RunSeconds(2.1f);
            Assert.True(first.started && !first.gameObject.activeSelf);
            // After 2.1 seconds the pickup has started and is hidden, and drag power, torque and
            // top speed are exactly doubled.
            Assert.Equal((power * 2f, torque * 2f, top * 2f), (player.dragPower, player.maxTorque, player.topSpeed));
            player.transform.position = new Vector3(-4f, 0f, 0f);
            Engine.RunSeconds(6f);
            // Six seconds later all three values are back to their starting figures and the used
            // pickup is destroyed.
            Assert.Equal((power, torque, top), (player.dragPower, player.maxTorque, player.topSpeed));
            Assert.False(first);

            // At about 25 seconds the second pickup is waiting untouched. Twenty seconds later it
            // has gone unused and another one has replaced it.
            Engine.RunSeconds(12f);
            Pickup second = World.Find<Pickup>();
            Assert.True(second && !second.started);
            Engine.RunSeconds(20f);
            Assert.False(second);
            Assert.True(World.Find<Pickup>());
        }

        [Fact]
        public void FrostNovaFreezesGyrosInItsRadiusTapsShortenItAndDelayBubblePushesOthersAway()
        {
            GameManager gm = Battle(GameSettings.GyroBrain.Player, GameSettings.GyroBrain.Idle, GameSettings.GyroBrain.Idle);
            List<Pickup> pickups = gm.pickupDatabase.pickupList;
            // The DelayBubble is kept aside before the list is narrowed to FrostNova, then placed
            // in slot 0 so that the next spawn is a bubble.
            Pickup bubble = pickups.Find(p => p is DelayBubble);
            pickups.RemoveAll(p => !(p is FrostNova));
            List<GyroController> gyros = Play(gm);
            Engine.RunSeconds(5.1f);
            Vector3 at = World.Find<Pickup>().transform.position - new Vector3(0f, 0.5f, 0f);
            // The idle gyros[1] takes the nova, the player waits 2 units away, and gyros[2] sits
            // far off at (-7, 0, -7).
            gyros[1].transform.position = at;
            gyros[0].transform.position = at + new Vector3(2f, 0f, 0f);
            gyros[2].transform.position = new Vector3(-7f, 0f, -7f);
            pickups[0] = bubble;
            Engine.RunSeconds(2f + 3f + 0.1f);
            FrozenEffect frozen = gyros[0].GetComponentInChildren<FrozenEffect>();
            Assert.NotNull(frozen);
            Assert.Null(gyros[2].GetComponentInChildren<FrozenEffect>());
            // Freezing disables both the movement and the PlayerController.
            Assert.False(gyros[0].movement.enabled || gyros[0].GetComponent<PlayerController>().enabled);
            Assert.Equal("Frozen! Tap to break free", World.Text("UnfreezeTips"));
            // Five taps, with Began and Ended on separate frames, shorten the freeze. It then ends
            // between 3.6 and 3.75 seconds later, and its tips text goes with it.
            for (int i = 0; i < 5; i++)
            {
                Touch(TouchPhase.Began);
                Touch(TouchPhase.Ended);
            }
            Engine.RunSeconds(3.6f);
            Assert.True(frozen && GameObject.Find("UnfreezeTips"));
            Engine.RunSeconds(0.15f);
            Assert.False(frozen);
            Assert.Null(GameObject.Find("UnfreezeTips"));
            Assert.True(gyros[0].movement.enabled && gyros[0].GetComponent<PlayerController>().enabled);

            Engine.RunSeconds(11.5f);
            at = World.Find<Pickup>().transform.position - new Vector3(0f, 0.5f, 0f);
            // This time the player takes the bubble. gyros[1], 3 units along +z, is pushed faster
            // than 5 units a second in z, while the far gyro and the player stay exactly at rest.
            gyros[0].transform.position = at;
            gyros[1].transform.position = at + new Vector3(0f, 0f, 3f);
            Assert.True(Engine.RunUntil(() => gyros[1].movement.rbody.velocity.z > 5f, 4f));
            Assert.Equal(Vector3.zero, gyros[2].movement.rbody.velocity);
            Assert.Equal(Vector3.zero, gyros[0].movement.rbody.velocity);
        }

        [Fact]
        public void CoinsSpawnDuringPlayAndOnlyThePlayersGyroCollectsThem()
        {
            GameManager gm = Battle(GameSettings.GyroBrain.Player, GameSettings.GyroBrain.Idle);
            List<GyroController> gyros = Play(gm);
            IntVariable count = World.Find<CoinManager>().collectCoinCount;
            // The first coin appears between 3.9 and 4.1 seconds after play starts.
            Engine.RunSeconds(3.9f);
            Assert.Null(World.Find<CollectableCoin>());
            Engine.RunSeconds(0.2f);
            CollectableCoin coin = World.Find<CollectableCoin>();
            Vector3 at = coin.transform.position - new Vector3(0f, 0.5f, 0f);
            // An AI gyro sitting on the coin for half a second collects nothing.
            gyros[1].transform.position = at;
            Engine.RunSeconds(0.5f);
            Assert.Equal(0, count.Value);
            gyros[0].transform.position = at;
            Engine.RunFrames(2);
            Assert.Equal(1, count.Value);
            // The player's touch counts the coin at once and hides its renderer. The coin object
            // is destroyed within 1.1 seconds.
            Assert.False(coin.coinRenderer.enabled);
            Engine.RunSeconds(1.1f);
            Assert.False(coin);
        }

        [Fact]
        public void TrainingGuidePagesAdvanceOnTapsAndAPinHitEndsItBackToTheMenu()
        {
            World.Fresh("Training");
            TrainingPanel panel = World.Find<TrainingPanel>();
            Host.Program.Command("touch");
            // After the first touch, BowlingSpawner holds 40 children.
            Assert.Equal(40, GameObject.Find("BowlingSpawner").transform.childCount);
            for (int page = 0; page < 3; page++)
            {
                Engine.RunSeconds(1.2f);
                // Page i, and only page i, is shown 1.2 seconds after the previous press.
                Assert.Equal(Enumerable.Range(0, 3).Select(i => i == page), panel.pages.Select(p => p.gameObject.activeSelf));
                Host.Program.Command("press TouchScreen");
            }
            Engine.RunSeconds(1f);
            // After the third press, every page and the touch screen are hidden.
            Assert.All(panel.pages, p => Assert.False(p.gameObject.activeSelf));
            Assert.False(panel.touchScreen.activeSelf);

            Touch(TouchPhase.Began);
            // A touch starts play, and the touch screen reappears within 5 seconds once play ends.
            Assert.True(Engine.RunUntil(() => panel.touchScreen.activeSelf, 5f));
            Touch(TouchPhase.Ended);
            // A press straight away leaves Training loaded. The same press after 3 seconds returns
            // to Menu.
            Host.Program.Command("press TouchScreen");
            Assert.Equal("Training", SceneManager.GetActiveScene().name);
            Engine.RunSeconds(3f);
            Host.Program.Command("press TouchScreen");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void GameStateEndsARoundWhenThePlayerOrAllButOneFallAndTheGameAtTwoWins()
        {
            World.Fresh();
            GameSettings settings = ScriptableObject.CreateInstance<GameSettings>();
            // The player is placed at index 1, between two AI brains.
            foreach (GameSettings.GyroBrain brain in new[] { GameSettings.GyroBrain.WeakAI, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.StrongAI })
            {
                settings.playerList.Add(new GameSettings.PlayerInfo { brain = brain });
            }
            GameState state = GameState.CreateFromSettings(settings);
            IntVariable round = ScriptableObject.CreateInstance<IntVariable>();
            // The round is set to 7 so that the reset can be seen: Init sets it to 0 (see below),
            // and OnBeginRound moves it to 1.
            round.Value = 7;
            state.Init(round);
            // Each bare GyroController stands in for a gyro, and its GameObject's active state
            // decides whether it is still up.
            state.playerStates.ForEach(p => p.gyro = new GameObject("gyro").AddComponent<GyroController>());
            GameObject ai = state.playerStates[0].gyro.gameObject, player = state.playerStates[1].gyro.gameObject, ai2 = state.playerStates[2].gyro.gameObject;

            state.OnBeginRound();
            Assert.Equal(1, round.Value);
            Assert.False(state.ShouldFinishRound());
            ai.SetActive(false);
            // The round goes on while the player and at least one AI are up, and it ends when both
            // AIs are down. OnEndRound then returns the player's gyro as the winner.
            Assert.False(state.ShouldFinishRound());
            ai2.SetActive(false);
            Assert.True(state.ShouldFinishRound());
            Assert.Same(state.playerStates[1].gyro, state.OnEndRound());
            Assert.False(state.ShouldFinishGame());

            ai.SetActive(true);
            ai2.SetActive(true);
            player.SetActive(false);
            // A fallen player ends the round even with both AIs up. Here OnEndRound returns the
            // first AI's gyro.
            Assert.True(state.ShouldFinishRound());
            Assert.Same(state.playerStates[0].gyro, state.OnEndRound());
            Assert.False(state.ShouldFinishGame());
            ai.SetActive(false);
            ai2.SetActive(false);
            // With every gyro down the round has no winner and returns null. After it, with one
            // win on each side, ShouldFinishGame is true.
            Assert.Null(state.OnEndRound());
            Assert.True(state.ShouldFinishGame());

            // Init clears the results and sets the round to 0. With only the player up, two wins
            // end the game.
            state.Init(round);
            Assert.Equal(0, round.Value);
            Assert.False(state.ShouldFinishGame());
            player.SetActive(true);
            state.OnEndRound();
            state.OnEndRound();
            Assert.True(state.ShouldFinishGame());
        }

        [Fact]
        public void SpawnManagerTakesPointsInOrderOrMergesThemForThreeGyros()
        {
            World.Fresh();
            SpawnManager spawn = new GameObject("Respawn").AddComponent<SpawnManager>();
            Vector3[] at = { new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f), new Vector3(0f, 0f, 4f), new Vector3(0f, 0f, -4f) };
            foreach (Vector3 p in at)
            {
                GameObject point = new GameObject("point");
                point.transform.SetParent(spawn.transform);
                point.transform.localPosition = p;
            }
            List<GameSettings.PlayerInfo> Players(int n) => Enumerable.Range(0, n).Select(i => new GameSettings.PlayerInfo()).ToList();
            Vector3 Point(int i) => spawn.GetSpawnPoint(i).localPosition;

            // With four points and four players, the points are used in order. Two players take
            // the first two points.
            spawn.Setup(Players(4));
            Assert.Equal(at, Enumerable.Range(0, 4).Select(Point));
            spawn.Setup(Players(2));
            Assert.Equal(at.Take(2), Enumerable.Range(0, 2).Select(Point));
            spawn.Setup(Players(3));
            // Three players use the first point, then blends that are 0.7 of the third or fourth
            // point plus 0.3 of the second. For example, (0,0,4)*0.7 + (4,0,0)*0.3 = (1.2, 0,
            // 2.8).
            Assert.Equal(new[] { at[0], at[2] * 0.7f + at[1] * 0.3f, at[3] * 0.7f + at[1] * 0.3f }, Enumerable.Range(0, 3).Select(Point));

            // Five players with four points log "Spawn point is not enough." and leave no spawn
            // point at index 0.
            spawn.Setup(Players(5));
            Assert.Contains(Engine.Log, l => l.Contains("Spawn point is not enough."));
            Assert.Null(spawn.GetSpawnPoint(0));
            // A fifth point with four players matches no layout and logs the unhandled-situation
            // message.
            new GameObject("extra").transform.SetParent(spawn.transform);
            spawn.Setup(Players(4));
            Assert.Contains(Engine.Log, l => l.Contains("Unhandle situation. Player count: 4"));
        }
    }
}
