/*
 * End-to-end tests that drive the game through Game: each test starts a fresh Game, unlocks
 * everything by buying the full version from the home page, then enters games by the rows of Games
 * and plays rounds by reading each question off the screen and clicking the choice with the
 * computed answer. Enter, Solve and PlayRound all read the same row, and they must run in that
 * order. After each round the test quits back to the home page, with a second quit from the
 * chooser for the mixed games.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    // The home page's button, the chooser's button for the mixed games, the scene, and the operation of the simple games.
    internal static readonly string[][] Games =
    {
        new[] { "main/btn_plus", null, "plusgame", "plus" },
        new[] { "main/btn_reduce", null, "reducegame", "reduce" },
        new[] { "main/btn_mul", null, "mulgame", "mul" },
        new[] { "main/btn_division", null, "divisiongame", "division" },
        new[] { "main/btn_mix", "main/btn_plusreduce", "plusreduce", null },
        new[] { "main/btn_mix", "main/btn_muldivision", "muldivision", null },
        new[] { "main/btn_mix", "main/btn_mix", "mixgame", null },
    };

    /// <summary>Buys the full version as a player does: the lock opens the shop, the store reports the purchase.</summary>
    internal static void BuyFullVersion(Game game)
    {
        // Before the purchase, tapping division is expected to report a lock; that is the path
        // that opens the shop.
        Assert.Contains("lock", game.Do("tap main/btn_division"));
        // Sends the store's success message straight to the receiver, as the native plug-in would,
        // then waits for the game to handle it.
        GameObject.Find("PluginManager").SendMessage("OnPurchaseSuccess", "1");
        game.Do("wait 0.1");
    }

    internal static void Enter(Game game, string[] row)
    {
        // A finished round can leave the evaluation page open, so it is closed before the home
        // page's buttons are tapped.
        if (Player.Lookup("EvalutePage") != null)
        {
            game.Do("tap EvalutePage/btn_quit");
        }
        game.Do("tap " + row[0]);
        // Only the mixed games need the chooser's second tap; the simple rows hold null here.
        if (row[1] != null)
        {
            game.Do("tap " + row[1]);
        }
        // The screen dump begins with "scene " and the scene's name, which shows the right game
        // opened.
        Assert.StartsWith("scene " + row[2], game.Screen);
    }

    /// <summary>The question on the screen, as its numbers and operations, worked out as written: × and ÷ before + and −.</summary>
    internal static int Solve(Game game, string[] row, out string question)
    {
        var numbers = new List<int>();
        var ops = new List<string>();
        // Simple games always show two numbers, and their one operation comes from the row. Mixed
        // games read each operation from the sprite name of operate1, operate2 and so on, until
        // one is missing.
        if (row[3] != null)
        {
            numbers.Add(game.Number("game/question/1/num"));
            numbers.Add(game.Number("game/question/2/num"));
            ops.Add(row[3]);
        }
        else
        {
            numbers.Add(game.Number("game/question/1"));
            for (int i = 1; Player.Lookup("game/question/operate" + i) != null; i++)
            {
                ops.Add(Player.Lookup("game/question/operate" + i).GetComponent<Image>().sprite.name.Split('/').Last());
                numbers.Add(game.Number("game/question/" + (i + 1)));
            }
        }
        // The question is rebuilt as text, for example "12 mul 3 plus 4", so that repeats can be
        // compared.
        question = numbers[0] + string.Concat(ops.Select((op, i) => " " + op + " " + numbers[i + 1]));
        // Each plus or reduce starts a new term, while mul and division change the last term. For
        // "2 plus 3 mul 4" the terms go [2], then [2, 3], then [2, 12], which sums to 14. For "10
        // reduce 6 division 2" they go [10, -6], then [10, -3], which gives 7 under integer
        // division.
        var terms = new List<int> { numbers[0] };
        for (int i = 0; i < ops.Count; i++)
        {
            switch (ops[i])
            {
                case "mul": terms[terms.Count - 1] *= numbers[i + 1]; break;
                case "division": terms[terms.Count - 1] /= numbers[i + 1]; break;
                default: terms.Add(ops[i] == "plus" ? numbers[i + 1] : -numbers[i + 1]); break;
            }
        }
        return terms.Sum();
    }

    /// <summary>Ten questions, answered from the screen, each first shown to check; wrong is the one answered wrong (0: none).</summary>
    internal static void PlayRound(Game game, string[] row, int wrong, Action<string, int> check = null)
    {
        // Gives the round 1.5 seconds before the first question is read.
        game.Do("wait 1.5");
        for (int i = 1; i <= 10; i++)
        {
            int answer = Solve(game, row, out string question);
            check?.Invoke(question, answer);
            // Since i starts at 1, a wrong of 0 never matches, so every answer is right.
            game.Answer(answer, i != wrong);
        }
        game.Do("wait 6");
        // In the plus game, every ice still shown on a desk is dragged to a dragon's mouth. The
        // dragons alternate: i = 1 goes to dragon 2, and i = 2 goes to dragon 1.
        if (row[2] == "plusgame")
        {
            for (int i = 1; i <= 10; i++)
            {
                if (Player.Lookup("game/desk/" + i + "/main/ice").gameObject.activeSelf)
                {
                    Assert.Equal("", game.Do("drag game/desk/" + i + "/main/ice game/dragons/" + (i % 2 + 1) + "/mouth"));
                    game.Do("wait 2");
                }
            }
        }
        game.Do("wait 10");
        // The round counts as over only once the question area is hidden.
        Assert.False(Player.Lookup("game/question").gameObject.activeSelf);
    }

    [Fact]
    public void EachGameIsPlayedThroughTenQuestionsAndPaysItsCoins()
    {
        using (Game game = new Game())
        {
            BuyFullVersion(game);
            int coins = 0;
            foreach (string[] row in Games)
            {
                foreach (int wrong in new[] { 0, 7 })
                {
                    Enter(game, row);
                    PlayRound(game, row, wrong);
                    // A perfect round pays 3 coins and a round with one wrong answer pays 1. Over
                    // the seven rows that adds up to 28.
                    coins += wrong == 0 ? 3 : 1;
                    Assert.Equal(coins.ToString(), game.Text("game/gold/txt_gold"));
                    game.Do("tap game/btn_quit");
                    if (row[1] != null)
                    {
                        game.Do("tap main/btn_quit");
                    }
                }
            }
            // The total must also be saved under "goldnum".
            Assert.Equal(coins, PlayerPrefs.GetInt("goldnum"));
        }
    }

    [Fact]
    public void MixedGamesChooserOpensEachGameAndQuitsHome()
    {
        using (Game game = new Game())
        {
            BuyFullVersion(game);
            game.Do("tap main/btn_mix");
            Assert.Contains("Sound/BgMusic/bgm_game5", game.Playing);
            // The rows after the first four are the three mixed games, and each should quit back
            // to the chooser.
            foreach (string[] row in Games.Skip(4))
            {
                game.Do("tap " + row[1]);
                Assert.StartsWith("scene " + row[2], game.Screen);
                game.Do("tap game/btn_quit");
                Assert.StartsWith("scene choosegame", game.Screen);
            }
            game.Do("tap main/btn_quit");
            Assert.StartsWith("scene gamebegin", game.Screen);
        }
    }

    [Fact]
    public void QuestionsAtEachRangeKeepWithinItWithFourDifferentChoicesAndNoRepeat()
    {
        using (Game game = new Game())
        {
            BuyFullVersion(game);
            // Each pass ends by tapping main/btn_limitNum, so the next pass expects the next limit
            // in this list.
            foreach (int limit in new[] { 20, 50, 100, 200 })
            {
                foreach (string[] row in Games)
                {
                    Enter(game, row);
                    var asked = new HashSet<string>();
                    PlayRound(game, row, 0, (question, answer) =>
                    {
                        int[] choices = Enumerable.Range(1, 4).Select(i => game.Number("game/ChooseUI/" + i + "/num")).ToArray();
                        Assert.True(asked.Add(question), question + " asked twice");
                        Assert.Equal(4, choices.Distinct().Count());
                        Assert.Contains(answer, choices);
                        // InRange is inclusive, so both 0 and the limit itself are allowed.
                        Assert.All(choices, c => Assert.InRange(c, 0, limit));
                    });
                    game.Do("tap game/btn_quit");
                    if (row[1] != null)
                    {
                        game.Do("tap main/btn_quit");
                    }
                }
                game.Do("tap main/btn_limitNum");
            }
        }
    }

    [Fact]
    public void MultiplyThenDivideIsNotAskedTwiceInARound()
    {
        using (Game game = new Game())
        {
            BuyFullVersion(game);
            // Row 5 is the multiply-and-divide mixed game.
            string[] row = Games[5];
            for (int round = 0; round < 15; round++)
            {
                Enter(game, row);
                // A new set for each round means a question may come back in a later round but not
                // within one round.
                var asked = new HashSet<string>();
                PlayRound(game, row, 0, (question, answer) => Assert.True(asked.Add(question), question + " asked twice"));
                game.Do("tap game/btn_quit");
                game.Do("tap main/btn_quit");
            }
        }
    }
}
