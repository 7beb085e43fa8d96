/*
 * Tests sign-in, coin sync, the weekly boards, mail, medals and the prize address form against a
 * GameServer running in the same process on a loopback port. Start brings up the hub, clears the
 * static rank strings and the reward flag, and starts the server with a clock the tests can move
 * forward by whole days. Answers arrive on other threads, so the helpers wait by counting
 * NetworkMgr's log lines before and after each action. Post fills the boards as other users, and
 * LastWeek posts three users, then moves the server's clock a week on. Dispose stops the server
 * and restores TZ.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using StubServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Account and network in the hub scene MAINUI, against stubs/Server started in-process.
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// Stays null in tests that never call Start, which Dispose allows for.
        /// </summary>
        GameServer server;
        /// <summary>
        /// Days added to the server's clock. The clock lambda reads it on every call, so raising it
        /// later moves the server's time.
        /// </summary>
        int days;
        /// <summary>
        /// TZ as the run began, put back in Dispose after the signature test changes it.
        /// </summary>
        readonly string tz = Environment.GetEnvironmentVariable("TZ");

        // MAINUI, then the server on a free port and STUB_SERVER (World.Fresh cleared it); the app's
        // static caches start empty as in a new run. With user, that QQ account signs in. Client and
        // server share the secret key.
        void Start(string user = null, string key = "")
        {
            World.Fresh("MAINUI");
            // These static rank strings outlive scene loads, so clearing them keeps one test's
            // boards out of the next.
            NetworkMgr.stringRankList = NetworkMgr.stringLastWeekRankList = null;
            RewardPanel.isLastWeekFirstReward = false;
            // Raises the pool's minimum so that server handlers and client requests get threads
            // without waiting for the pool to grow.
            ThreadPool.SetMinThreads(16, 16);
            // Binding to port 0 lets the system pick a free port. The listener is read and stopped
            // so the server can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The second argument is the prize name that appears in the winner text.
            server = new GameServer(key, "Gold top");
            server.Clock = () => DateTimeOffset.UtcNow.AddDays(days);
            server.Start(port);
            Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:" + port);
            // The client must sign with the same key the server checks.
            NetworkMgr.netMgr.SecretKey = key;
            // A first request (the time) warms the connection, so later answers come within a frame or two.
            bool warm = false;
            NetworkTime.GetCurrretTime((ok, time) => warm = ok, World.Hub);
            Assert.True(Engine.RunUntil(() => warm, 20f));
            if (user != null)
            {
                // SIGNIN_USER takes the form id:name, which the sign-in reads into the user's id
                // and name.
                Environment.SetEnvironmentVariable("SIGNIN_USER", user);
                LoginSdkMgr.loginMgr.LoginByQQ();
                Engine.RunSeconds(0.2f);
            }
        }

        public void Dispose()
        {
            // Null when Start never ran.
            server?.Stop();
            Environment.SetEnvironmentVariable("TZ", tz);
            // Clears cached zone data so local times follow the restored TZ.
            TimeZoneInfo.ClearCachedData();
        }

        static int Logged(string text)
        {
            // Counts every log line that contains the text.
            return Engine.Log.Count(l => l.Contains(text));
        }

        // Does act, then runs frames until the client logged its handling of each answer named by
        // texts (answers come on other threads; NetworkMgr logs each one it takes).
        static void Answers(Action act, params string[] texts)
        {
            // Counts are taken before the action so that earlier answers of the same kind don't
            // end the wait. Every text must gain a line within 20 s.
            int[] had = texts.Select(Logged).ToArray();
            act();
            Assert.True(Engine.RunUntil(() => texts.Select(Logged).Zip(had, (now, was) => now > was).All(b => b), 20f));
        }

        static void Until(Func<bool> cond)
        {
            Assert.True(Engine.RunUntil(cond, 20f));
        }

        // Frames until that MedalActivity had the time server's answer: it then holds last week's rank.
        static void Counted(MedalActivity medals)
        {
            Until(() => (int)typeof(MedalActivity).GetField("LastWeekRanking", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(medals) != 0);
        }

        /// <summary>
        /// The log text Answers waits for after each user sync.
        /// </summary>
        const string Synced = "####################3";

        // Another phone's user gaining points this week, posted as MyTestTT posts.
        static void Post(string id, int point)
        {
            // The name is the id in upper case, which is how these users appear on the boards.
            Answers(() => NetworkMgr.netMgr.SyncUserInfo(new NetworkMgr.UserInfo { userid = id, name = id.ToUpper(), point = point, type = 1 }), Synced);
        }

        static void Press(string button, params string[] answers)
        {
            // GameObject.Find returns only active objects, so the button must be showing. The
            // extra 0.1 s lets the UI react.
            Answers(GameObject.Find(button).GetComponent<Button>().onClick.Invoke, answers);
            Engine.RunSeconds(0.1f);
        }

        static void Activity()
        {
            // Opening the activity panel waits for this week's board, last week's rank and the
            // reward info.
            Press("ActivityButton", "OnRankList", "OnLastWeekRank", "OnGetRewardInfo");
        }

        // Ann, Bob and Cat with 30, 50 and 10 points this week, then the server's clock a week on.
        void LastWeek()
        {
            Post("ann", 30);
            Post("bob", 50);
            Post("cat", 10);
            // The posts now fall in last week for the server.
            days += 7;
        }

        [Fact]
        public void SignInFillsLoginDataIsRememberedAtStartAndCancelAuthSignsOut()
        {
            Start();
            LoginSdkMgr login = LoginSdkMgr.loginMgr;
            // Without SIGNIN_USER the sign-in does nothing: the player is still a guest, with no
            // info and a first-login value of 0.
            login.LoginByQQ();
            Engine.RunSeconds(0.2f);
            Assert.True(login.IsYouke());
            Assert.Null(login.info);
            Assert.Equal(0, WUtil.GetFirstLogin());

            Environment.SetEnvironmentVariable("SIGNIN_USER", "u7:Ann");
            World.Hub.ShowLoginPanel(true);
            // With an id and name set, sign-in fills loginData and info and records the channel.
            // It also sets the first-login value to 22, closes the login panel and shows the name.
            login.LoginByWeChat();
            Engine.RunSeconds(0.2f);
            Assert.False(login.IsYouke());
            Assert.Equal("u7", login.loginData.userID);
            Assert.Equal("u7", login.info.userid);
            Assert.Equal("wechat", login.info.channel);
            Assert.Equal(22, WUtil.GetFirstLogin());
            Assert.False(World.Hub.loginpanel.gameObject.activeSelf);
            Assert.True(World.Hub.loginpanel.dengluObj.activeSelf);
            Assert.Equal("Ann", World.Hub.loginpanel.userName.text);

            // Reloading the scene keeps the signed-in player.
            SceneManager.LoadScene("MAINUI");
            Engine.RunSeconds(1f);
            login = LoginSdkMgr.loginMgr;
            Assert.False(login.IsYouke());
            Assert.Equal("Ann", login.info.name);
            World.Hub.ShowHeadPanel(true);
            Assert.Equal("Ann", World.Hub.headPanel.nameTxt.text);

            // CancelAuth signs out: the player is a guest again with no info, and the login panel
            // opens.
            login.CancelAuth();
            Assert.True(login.IsYouke());
            Assert.Null(login.info);
            Assert.Equal(0, WUtil.GetFirstLogin());
            Assert.True(World.Hub.loginpanel.gameObject.activeSelf);
            Press("LoginCloseButton");
            Assert.False(World.Hub.loginpanel.gameObject.activeSelf);
            Assert.True(World.Hub.loginpanel.weiDengluObj.activeSelf);
        }

        [Fact]
        public void WithoutTheServerRequestsEndAsWithoutNetworkAndTheHubGoesOn()
        {
            World.Fresh("MAINUI");
            // No Start, so STUB_SERVER stays unset as World.Fresh left it.
            NetworkMgr.stringRankList = NetworkMgr.stringLastWeekRankList = null;
            Environment.SetEnvironmentVariable("SIGNIN_USER", "u1:Ann");
            LoginSdkMgr.loginMgr.LoginByQQ();
            Engine.RunSeconds(0.2f);
            World.Hub.AddCoin(7);
            // The activity button's four requests each fail and are logged. Coins and medals are
            // unchanged, and the panel still opens.
            Press("ActivityButton");
            Assert.Equal(7, WUtil.GetCoin());
            Assert.Equal(4, Logged("Cannot resolve destination host"));
            Assert.Equal(0, MedalActivity.MedalCount);
            Assert.True(World.Hub.acitivityPanel.mainObj.activeSelf);
            SceneManager.LoadScene("MAINUI");
            Engine.RunSeconds(1f);
            // After a reload the player is a guest, unlike the reload after a working sign-in.
            Assert.True(LoginSdkMgr.loginMgr.IsYouke());
        }

        [Fact]
        public void ASignedInCoinChangeTakesTheServersTotalsAndAWrongSecretChangesNothing()
        {
            Start();
            // As a guest, a coin change stays local and nothing is synced.
            World.Hub.AddCoin(100);
            Engine.RunSeconds(0.5f);
            Assert.Equal(100, WUtil.GetCoin());
            Assert.Equal(0, Logged(Synced));

            Environment.SetEnvironmentVariable("SIGNIN_USER", "u1:Ann");
            LoginSdkMgr.loginMgr.LoginByQQ();
            Engine.RunSeconds(0.2f);
            // Once signed in, each change is synced and the total becomes the server's. The local
            // 100 is replaced: 25, then 20.
            Answers(() => World.Hub.AddCoin(25), Synced);
            Assert.Equal(25, WUtil.GetCoin());
            Assert.Equal("25", World.Hub.coinTexts[0].text);
            Answers(() => World.Hub.AddCoin(-5), Synced);
            Assert.Equal(20, WUtil.GetCoin());

            // With a wrong key the server's total is not taken, and the local total goes from 20
            // to 30.
            NetworkMgr.netMgr.SecretKey = "not the server's";
            Answers(() => World.Hub.AddCoin(10), Synced);
            Assert.Equal(30, WUtil.GetCoin());
            NetworkMgr.netMgr.SecretKey = "";
            // With the right key again, even a zero change syncs and brings back the server's 20.
            Answers(() => World.Hub.AddCoin(0), Synced);
            Assert.Equal(20, WUtil.GetCoin());
        }

        [Fact]
        public void SecretIsMd5OfKeyUseridAndTheTimestampSent()
        {
            Start(null, "k9");
            // A phone eight hours east of UTC still sends the Unix time.
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();
            // The time of 1 and the empty secret are overwritten when the sync is sent.
            NetworkMgr.UserInfo info = new NetworkMgr.UserInfo { userid = "u5", secret = "", time = 1 };
            Answers(() => NetworkMgr.netMgr.SyncUserInfo(info), "{\"status\":1,\"msg\":\"ok\",\"coin\":0,\"point\":0}");
            // The expected secret is the lower-case hex MD5 of the UTF-8 text "k9", then "u5",
            // then the sent seconds.
            string md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("k9u5" + info.time)));
            Assert.Equal(md5, info.secret);
            // The time sent is Unix seconds, within a minute of now despite the zone eight hours
            // ahead.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.InRange(info.time, now - 60, now + 1);
        }

        [Fact]
        public void ThisWeeksBoardHasOneRowPerUserBestFirstWithTheTopThreeImagesAndMyRank()
        {
            Start("me:Me");
            int had = Logged(Synced);
            // That scene syncs twelve users, which gives twelve more sync lines.
            SceneManager.LoadScene("MyTestTT");
            Until(() => Logged(Synced) == had + 12);
            SceneManager.LoadScene("MAINUI");
            Engine.RunSeconds(0.5f);
            // One user posts 300000 and tops the board. The player's coin change then syncs the
            // player too.
            Post("ann", 300000);
            Answers(() => World.Hub.AddCoin(1), Synced);

            Activity();
            // A second opening must not add rows, so the board keeps one row per user.
            Activity();
            RankInfoItem[] rows = World.Hub.acitivityPanel.parent.Cast<Transform>().Select(t => t.GetComponent<RankInfoItem>()).Where(r => r).ToArray();
            // Rows: the top user, the twelve at 100000, then the player in 14th place.
            Assert.Equal(14, rows.Length);
            Assert.Equal(new[] { "ANN" }.Concat(Enumerable.Repeat("100000", 12)).Append("Me"), rows.Select((r, i) => i == 0 || i == 13 ? r.nameTxt.text : r.pointTxt.text));
            // Six of the twelve rows show a fixed text in place of a name.
            Assert.Equal(6, rows.Count(r => r.nameTxt.text == "活动已下架"));
            // The top three show their place's sprite and hide the number. From fourth place on,
            // the number shows and the image hides.
            for (int i = 0; i < 3; i++)
            {
                Assert.Same(rows[i].rankSps[i], rows[i].rankImg.sprite);
                Assert.False(rows[i].rankTxt.gameObject.activeSelf);
            }
            Assert.Equal("4", rows[3].rankTxt.text);
            Assert.False(rows[3].rankImg.gameObject.activeSelf);
            Assert.Equal("14", World.Hub.acitivityPanel.myRankText.text);
            Assert.Equal("14", CompetitionProgress.Instance.CurrentWeek.text);
        }

        [Fact]
        public void RankParsingGivesNPlusWhenThePlayerIsAbsentAndThePlaceWhenPresent()
        {
            Start();
            // The player posts 40, but as a guest is absent from the boards.
            Post("me", 40);
            LastWeek();
            Post("ann", 5);
            Post("bob", 7);
            Answers(() =>
            {
                NetworkMgr.netMgr.UpdateRankListUI();
                NetworkMgr.netMgr.UpdateLastWeekRankUI();
            }, "OnRankList", "OnLastWeekRank");
            // When the player is absent, each board shows its count of users plus "+": two this
            // week, four last week. The mail rank is that count plus one, 5.
            Assert.Equal("2+", World.Hub.acitivityPanel.myRankText.text);
            Assert.Equal("4+", CompetitionProgress.Instance.TextLaskWeek.text);
            Assert.Equal(5, World.Hub.mailPanel.GetMyRank());

            Environment.SetEnvironmentVariable("SIGNIN_USER", "me:Me");
            LoginSdkMgr.loginMgr.LoginByQQ();
            Engine.RunSeconds(0.2f);
            // Signed in, the player is still absent this week (2+), but second last week behind 50
            // points, so "2" and a mail rank of 2.
            NetworkMgr.netMgr.UpdateRankListUI();
            NetworkMgr.netMgr.UpdateLastWeekRankUI();
            Assert.Equal("2+", CompetitionProgress.Instance.CurrentWeek.text);
            Assert.Equal("2", CompetitionProgress.Instance.TextLaskWeek.text);
            Assert.Equal(2, World.Hub.mailPanel.GetMyRank());
            // Second place does not set the first-place flag.
            Assert.False(RewardPanel.isLastWeekFirstReward);
        }

        [Fact]
        public void LastWeeksFirstGetsTheRewardMailOnTheFirstOpeningTheFlagAndThePrizeShowsTheWinner()
        {
            Start("bob:Bob");
            // The signed-in user has last week's top score of 50.
            LastWeek();
            // The hub asks for last week's rank as it wakes, so the mail's first opening has it.
            Answers(() => SceneManager.LoadScene("MAINUI"), "OnLastWeekRank");
            // The mail shows type 2 and hides the other-rank image.
            Press("MailButton");
            Assert.True(World.Hub.mailPanel.mailObj.activeSelf);
            World.Hub.mailPanel.ShowMailContent(true);
            Assert.True(World.Hub.mailPanel.typeObjs[2].activeSelf);
            Assert.False(World.Hub.mailPanel.otherRankImg.activeSelf);

            World.Hub.mailPanel.ShowMailPanel(false);
            Activity();
            // Opening the activity panel sets the first-place flag and shows rank 1. The winner
            // text shows the upper-case name and the prize name given to the server.
            Assert.True(RewardPanel.isLastWeekFirstReward);
            Assert.Equal("1", CompetitionProgress.Instance.TextLaskWeek.text);
            Assert.Equal("恭喜BOB获得Gold top", World.Hub.acitivityPanel.winnerText.text);
            // Waits for every raw image's texture and for the medal count. As last week's first,
            // state 2 opens State3 without spending medals.
            Until(() => World.Hub.acitivityPanel.rawImgs.All(r => r.texture is Texture2D) && MedalActivity.MedalCount != 0);
            CompetitionProgress.Instance.SetUIState(2);
            Assert.True(CompetitionProgress.Instance.GameObjectState3.activeSelf);
            Assert.Equal(5, MedalActivity.MedalCount);
        }

        [Fact]
        public void MailTypeFollowsTheRankAndAGuestHasNoMail()
        {
            Start("me:Me");
            MailPanel mail = World.Hub.mailPanel;
            // Rank to mail: 1 gives type 2 and "1"; 100 gives type 1 and "100"; 101 gives type 0
            // and "100+". The other-rank image shows for every rank but 1.
            foreach ((int rank, int type, string other) in new[] { (1, 2, "1"), (100, 1, "100"), (101, 0, "100+") })
            {
                mail.SetMyRank(rank);
                mail.ShowMailPanel(true);
                Assert.True(mail.mailObj.activeSelf);
                mail.ShowMailContent(true);
                Assert.Equal(new[] { type }, Enumerable.Range(0, 3).Where(i => mail.typeObjs[i].activeSelf));
                Assert.Equal(other, mail.otherRankText.text);
                Assert.Equal(rank != 1, mail.otherRankImg.activeSelf);
            }

            // After signing out, the mail panel shows noMailObj instead of the mail.
            LoginSdkMgr.loginMgr.CancelAuth();
            mail.ShowMailPanel(true);
            Assert.True(mail.noMailObj.activeSelf);
            Assert.False(mail.mailObj.activeSelf);
        }

        [Fact]
        public void TheAddressFormRefusesAnEmptyFieldElseSendsTheAddressAndSwitchesToState1()
        {
            Start("bob:Bob");
            World.Hub.ShowHeadPanel(true);
            // The prize button on the head panel opens the reward panel's address form.
            Press("PrizeButton");
            RewardPanel reward = World.Hub.rewardPanel;
            AddAddress form = reward.befroreAdress.GetComponent<AddAddress>();
            form.inputName.text = "Bob Li";
            form.inputTEL.text = "13800000000";
            // The address field is empty, so an alert shows, the form stays and state 2 stays
            // hidden.
            form.SendAdress();
            Engine.RunSeconds(0.1f);
            Assert.Equal("提交失败! 地址信息不全!", GameObject.Find("Alert").GetComponentInChildren<Text>().text);
            Assert.True(reward.befroreAdress.activeSelf);
            Assert.False(CompetitionProgress.Instance.GameObjectState2.activeSelf);

            form.inputAddress.text = "1 Spin Road";
            // With every field filled, the form is sent. On the server's ok it switches to state 2
            // and shows the sent address.
            Answers(form.SendAdress, "{\"status\":1,\"msg\":\"ok\"}");
            Assert.True(CompetitionProgress.Instance.GameObjectState2.activeSelf);
            Assert.True(reward.afterAdress.activeSelf);
            Assert.Contains("1 Spin Road", reward.showText.text);
        }

        [Fact]
        public void TheRewardWeekRunsToNextMondayAndTheSentAddressIsKeptUntilThen()
        {
            Start();
            // GetNextWeek saves the next Monday under startInvincibTimeKey, between about one and
            // seven days ahead.
            RewardPanel.GetNextWeek();
            DateTime end = DateTime.Parse(PlayerPrefs.GetString("startInvincibTimeKey"));
            Assert.Equal(DayOfWeek.Monday, end.DayOfWeek);
            Assert.InRange((end - DateTime.Now).TotalDays, 0.9, 7.1);
            Assert.True(RewardPanel.InRewardWeek);
            // Inside the reward week, state 2 opens State3 and keeps the medals, so 3 stays 3.
            MedalActivity.MedalCount = 3;
            CompetitionProgress.Instance.SetUIState(2);
            Assert.True(CompetitionProgress.Instance.GameObjectState3.activeSelf);
            Assert.Equal(3, MedalActivity.MedalCount);

            // adresssend stays set within the week. Once the saved end is a minute past and the
            // scene reloads, opening the reward panel clears it.
            PlayerPrefs.SetInt("adresssend", 1);
            World.Hub.rewardPanel.ShowRewardPanel(true);
            Engine.RunSeconds(0.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("adresssend"));
            PlayerPrefs.SetString("startInvincibTimeKey", DateTime.Now.AddMinutes(-1).ToString());
            Assert.False(RewardPanel.InRewardWeek);
            SceneManager.LoadScene("MAINUI");
            Engine.RunSeconds(0.1f);
            World.Hub.rewardPanel.ShowRewardPanel(true);
            Engine.RunSeconds(0.1f);
            Assert.Equal(0, PlayerPrefs.GetInt("adresssend"));
        }

        [Fact]
        public void MedalsComeOnceAWeekFromLastWeeksRankEvenWhenItIsLateAndTenBuyState2()
        {
            Start("ann:Ann");
            LastWeek();
            // The medals' page opens before last week's rank is asked: the time server answers first.
            World.Hub.acitivityPanel.ShowAcitivityPanel(true);
            Engine.RunSeconds(0.5f);
            // The signed-in user was second last week, behind 50 with 30. That gives 5 medals,
            // each shown as one active medal object.
            Answers(NetworkMgr.netMgr.UpdateLastWeekRankUI, "OnLastWeekRank");
            Until(() => MedalActivity.MedalCount != 0);
            Assert.Equal(5, MedalActivity.MedalCount);
            Assert.Equal(5, World.Hub.acitivityPanel.GetComponentInChildren<MedalActivity>().GameObjectMedalUI.Count(m => m.activeSelf));
            // After a reload and reopening, the count is still 5, so medals come once a week.
            SceneManager.LoadScene("MAINUI");
            Engine.RunSeconds(1f);
            Activity();
            Counted(World.Hub.acitivityPanel.GetComponentInChildren<MedalActivity>());
            Assert.Equal(5, MedalActivity.MedalCount);

            // Five medals fail the check: an alert shows and State3 stays hidden. With ten, state
            // 2 opens, spends all ten and starts the reward week.
            CompetitionProgress.Instance.SetUIState(2);
            Assert.Equal("您不符合领奖条件!", GameObject.Find("Alert").GetComponentInChildren<Text>().text);
            Assert.False(CompetitionProgress.Instance.GameObjectState3.activeSelf);
            MedalActivity.MedalCount = 10;
            CompetitionProgress.Instance.SetUIState(2);
            Assert.True(CompetitionProgress.Instance.GameObjectState3.activeSelf);
            Assert.Equal(0, MedalActivity.MedalCount);
            Assert.True(RewardPanel.InRewardWeek);
        }

        [Fact]
        public void MedalsByRankAreThreeForTheThirdTwoUpToTenAndNoneAfter()
        {
            Start();
            // Each round moves the server a week on so that a new week's medals are due. The rank
            // is set through the mail panel and counted by a new MedalActivity: rank 3 adds 3, 10
            // adds 2, 11 adds none, summed onto the earlier count.
            foreach ((int rank, int gain) in new[] { (3, 3), (10, 2), (11, 0) })
            {
                days += 7;
                int before = MedalActivity.MedalCount;
                World.Hub.mailPanel.SetMyRank(rank);
                Counted(new GameObject("Medals").AddComponent<MedalActivity>());
                Assert.Equal(before + gain, MedalActivity.MedalCount);
            }
        }
    }
}
