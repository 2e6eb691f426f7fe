// What the game's .unity scenes and .prefab files would give, which are not in the repository: the root
// Canvas, each scene's scripts with their inspector fields, buttons wired to their handlers, colliders
// and tags of what is clicked or dragged, positions, and the objects that start hidden.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Recipes
{
    /// <summary>
    /// Maps each scene name to a builder and each prefab path to a setup that receives the new
    /// object. Player.Start calls this before loading gamebegin, so the home builder must be
    /// registered by then. The three mixed scenes share one generic builder with different script
    /// types.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["gamebegin"] = Home;
        Engine.scenes["choosegame"] = Chooser;
        Engine.scenes["plusgame"] = Plus;
        Engine.scenes["reducegame"] = Reduce;
        Engine.scenes["mulgame"] = Mul;
        Engine.scenes["divisiongame"] = Division;
        Engine.scenes["plusreduce"] = () => Mixed<reducePlusgameC>();
        Engine.scenes["muldivision"] = () => Mixed<muldivisiongameC>();
        Engine.scenes["mixgame"] = () => Mixed<mixgameC>();
        Engine.scenes["Dollmachine"] = Dollmachine;
        Engine.prefabs["UIPrefab/RelaxPage"] = go => go.AddComponent<UI_relaxpage>();
        // Places the gold prefab's pos node at anchored (-800, 450).
        Engine.prefabs["UIPrefab/gold"] = go => Node(go.transform, "pos", -800, 450);
        Engine.prefabs["UIPrefab/coin"] = go => go.transform.Find("coin");
        Engine.prefabs["UIPrefab/ParentalGate"] = go =>
        {
            ParentalGate gate = go.AddComponent<ParentalGate>();
            go.transform.Find("InputField").GetComponent<InputField>();
            Wire(go.transform, "btn_confirm", gate.ConfirmBtnClick);
            Wire(go.transform, "btn_close", gate.CloseBtnClick);
        };
        Engine.prefabs["UIPrefab/EvalutePage"] = go =>
        {
            UI_EvaluteCon page = go.AddComponent<UI_EvaluteCon>();
            Wire(go.transform, "btn_yes", page.YesBtnClcik);
            Wire(go.transform, "btn_quit", page.QuitBtnClcik);
        };
        Engine.prefabs["UIPrefab/Shop"] = go =>
        {
            UI_normalshop shop = go.AddComponent<UI_normalshop>();
            Wire(go.transform, "main/btn_buy", shop.BuyBtnClick);
            Wire(go.transform, "main/btn_ad", shop.ADBtnClick);
            Wire(go.transform, "btn_quit", shop.QuitBtnClick);
            // The bought sprite is assigned before buyImg is hidden, so activating buyImg later
            // shows it without another load.
            go.transform.Find("buyImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/shop/bought");
            Hide(go.transform, "buyImg");
        };
        Engine.prefabs["UIPrefab/Exchange"] = go =>
        {
            UI_Exchange exchange = go.AddComponent<UI_Exchange>();
            go.transform.Find("InputField").GetComponent<InputField>();
            Wire(go.transform, "btn_confirm", exchange.ConfirmBtnClick);
            Wire(go.transform, "btn_quit", exchange.QuitBrnClick);
        };
        Engine.prefabs["UIPrefab/GameSetting"] = go =>
        {
            GameSettingCon setting = go.AddComponent<GameSettingCon>();
            Wire(go.transform, "main/btn_music", setting.MusicBtnClick);
            Wire(go.transform, "main/btn_sound", setting.SoundBtnClick);
            Wire(go.transform, "main/btn_voice", setting.VoiceBtnClick);
            Wire(go.transform, "main/btn_eye", setting.EyeBtnClick);
            Wire(go.transform, "main/btn_restore", setting.RestoreBtnClick);
            Wire(go.transform, "main/btn_exchange", setting.ExchangeBtnClick);
            Wire(go.transform, "btn_quit", setting.QuitBtnClick);
            // The settings page starts inactive, and GameSettingCon.instance creates it through
            // this setup, so whoever opens the page must activate it.
            go.SetActive(false);
        };
    }

    private static Transform Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        // Shrinks canvas units a hundredfold, so an offset of 450 in canvas units becomes 4.5 in
        // world units under unscaled parents.
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        return canvas.transform;
    }

    private static Transform Node(Transform parent, string path, float x, float y)
    {
        // A missing node makes the position assignment throw, and a node that isn't a
        // RectTransform fails the cast, so a wrong path stops the scene build here.
        Transform t = parent.Find(path);
        ((RectTransform)t).anchoredPosition = new Vector2(x, y);
        return t;
    }

    private static void Wire(Transform parent, string path, Action<Button> handler)
    {
        Button button = parent.Find(path).GetComponent<Button>();
        // The lambda captures this button, so each handler receives the button that was pressed,
        // which is the signature every handler wired here takes.
        button.onClick.AddListener(() => handler(button));
    }

    private static void Hide(Transform parent, string path)
    {
        parent.Find(path).gameObject.SetActive(false);
    }

    private static Transform Clickable(Transform parent, string path, float x, float y, float size)
    {
        Transform t = Node(parent, path, x, y);
        // Sizes the node's BoxCollider2D as a square with sides of size, in the node's local
        // units.
        t.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
        return t;
    }

    /// <summary>The four answers under ChooseUI, far apart, each clicked through its collider.</summary>
    private static Transform Choices(Transform game)
    {
        Transform choose = game.Find("ChooseUI");
        // i runs from 1 to 4, giving x = -450, -150, 150 and 450 with 200-wide colliders, so
        // neighbours leave a 100-unit gap.
        for (int i = 1; i < 5; i++)
        {
            Clickable(choose, i.ToString(), -750 + 300 * i, 0, 200);
        }
        return choose;
    }

    /// <summary>Ten marks (cakes, lights, balloons, desks) whose "wrong" image fades in on a wrong answer.</summary>
    private static Transform Marks(Transform parent, string hidden)
    {
        // Marks are named 1 to 10. Each wrong image starts fully transparent, and when hidden is
        // given, the child of that name under each mark starts inactive.
        for (int i = 1; i < 11; i++)
        {
            parent.Find(i + "/wrong").GetComponent<Image>().color = new Color(1, 1, 1, 0);
            if (hidden != null)
            {
                Hide(parent, i + "/" + hidden);
            }
        }
        return parent;
    }

    private static void Home()
    {
        // Every home button is wired to its handler on the scripts under main. The lock icons on
        // the division and mix buttons get their own handlers from AllLockCon.
        Transform main = Canvas().Find("main");
        gamebeginC home = main.GetComponent<gamebeginC>();
        Wire(main, "btn_plus", home.plusGameClick);
        Wire(main, "btn_reduce", home.reduceGameClick);
        Wire(main, "btn_mul", home.mulGameClick);
        Wire(main, "btn_division", home.divisionGameClick);
        Wire(main, "btn_mix", home.mixGameClick);
        Wire(main, "btn_doll", home.dollmachinebtnClick);
        Wire(main, "btn_limitNum", home.limitbtnClick);
        Wire(main, "btn_parent", home.ParentBtnClick);
        Wire(main, "btn_evalute", home.EvaluteBtnClick);
        Wire(main, "btn_girl", home.GirlBtnClick);
        Wire(main, "btn_boy", home.boyBtnClick);
        Wire(main, "btn_green", home.GreenBtnClick);
        AllLockCon locks = main.GetComponent<AllLockCon>();
        Wire(main, "btn_division/lock", locks.DivisionLockBtnClick);
        Wire(main, "btn_mix/lock", locks.MixLockBtnClick);
        unlockEvalute rate = main.Find("btn_rateus").GetComponent<unlockEvalute>();
        Wire(main, "btn_rateus", rate.EvaluteBtnClick);
        UI_morebtn more = main.Find("morebtn").GetComponent<UI_morebtn>();
        more.isConfirm = true;
        more.currentGameNum = 24;
        // Both more panels, under morebtn and under morecontroller, start hidden.
        Hide(main, "morebtn/more");
        main.Find("morecontroller").GetComponent<moreController>();
        Hide(main, "morecontroller/more");
    }

    private static void Chooser()
    {
        Transform main = Canvas().Find("main");
        choosegameC chooser = main.GetComponent<choosegameC>();
        Wire(main, "btn_plusreduce", chooser.plusReduceGameClick);
        Wire(main, "btn_muldivision", chooser.mulDivisionGameClick);
        Wire(main, "btn_mix", chooser.mixGameClick);
        Wire(main, "btn_quit", chooser.QuitBtnClick);
    }

    private static void Plus()
    {
        Transform game = Canvas().Find("game");
        plusgameC plus = game.GetComponent<plusgameC>();
        plus.questionTrans = game.Find("question");
        // The third question slot's main child starts hidden, as in each of the four
        // single-operation games.
        Hide(plus.questionTrans, "3/main");
        plus.chooseUI = Choices(game);
        plus.iceMachineTrans = Node(game, "iceMachine", 50, 360);
        Transform desk = Marks(game.Find("desk"), null);
        for (int i = 1; i < 11; i++)
        {
            // Desk slots 1 to 10 sit 180 apart, from x = -820 to x = 800, at y = -300.
            Node(desk, i.ToString(), -1000 + 180 * i, -300);
            Transform ice = Clickable(desk, i + "/main/ice", 0, 0, 150);
            // Each ice is tagged Drag and given a 150 collider, but it starts inactive with that
            // collider disabled.
            ice.gameObject.tag = "Drag";
            ice.GetComponent<BoxCollider2D>().enabled = false;
            ice.gameObject.SetActive(false);
        }
        plus.drgonTrans = game.Find("dragons");
        // Node returns the mouth, so .parent is the dragon itself. The dragons sit at local (-700,
        // 400) and (700, 400), each with its mouth 50 below its centre.
        Node(plus.drgonTrans, "1/mouth", 0, -50).parent.localPosition = new Vector3(-700, 400, 0);
        Node(plus.drgonTrans, "2/mouth", 0, -50).parent.localPosition = new Vector3(700, 400, 0);
        Wire(game, "btn_quit", plus.QuitBtnClick);
    }

    private static void Reduce()
    {
        Transform game = Canvas().Find("game");
        reducegameC reduce = game.GetComponent<reducegameC>();
        reduce.questionTrans = game.Find("question");
        Hide(reduce.questionTrans, "3/main");
        reduce.chooseUI = Choices(game);
        // Each cake's main child starts hidden, as do the finished cake and the particle and mask
        // objects.
        reduce.cakeTrans = Marks(game.Find("cake"), "main");
        Hide(reduce.cakeTrans, "complete");
        Hide(game, "particle");
        Hide(game, "mask");
        reduce.drgonTrans = game.Find("dragons");
        Wire(game, "btn_quit", reduce.QuitBtnClick);
    }

    private static void Mul()
    {
        Transform game = Canvas().Find("game");
        mulgameC mul = game.GetComponent<mulgameC>();
        mul.questionTrans = game.Find("question");
        Hide(mul.questionTrans, "3/main");
        mul.chooseUI = Choices(game);
        mul.TreeTrans = game.Find("tree");
        // The lights under the tree are the marks, with their main child hidden. The script is
        // given the tree, not the lights.
        Marks(mul.TreeTrans.Find("light"), "main");
        Hide(mul.TreeTrans, "complete");
        mul.drgonTrans = game.Find("dragons");
        Wire(game, "btn_quit", mul.QuitBtnClick);
    }

    private static void Division()
    {
        Transform game = Canvas().Find("game");
        divisiongameC division = game.GetComponent<divisiongameC>();
        division.questionTrans = game.Find("question");
        Hide(division.questionTrans, "3/main");
        division.chooseUI = Choices(game);
        division.bridgeTrans = game.Find("bridge");
        for (int i = 1; i < 11; i++)
        {
            // Bridge planks 1 to 10 sit 100 apart, from x = -500 to x = 400, at y = -200, and all
            // start fully transparent.
            Node(division.bridgeTrans, i.ToString(), -600 + 100 * i, -200).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        for (int i = 1; i < 6; i++)
        {
            // Gifts 1 to 5 start hidden.
            Hide(game, "Gift/" + i);
        }
        division.drgonTrans = game.Find("dragons");
        // Places finalPos under the dragons at (600, -200).
        Node(division.drgonTrans, "finalPos", 600, -200);
        Wire(game, "btn_quit", division.QuitBtnClick);
    }

    /// <summary>The mixed games: their question, balloons and dragons, set on the same-named inspector fields of each.</summary>
    private static void Mixed<T>() where T : MonoBehaviour
    {
        Transform game = Canvas().Find("game");
        T script = game.GetComponent<T>();
        // Each mixed script is filled by field name through reflection. GetField returns null for
        // a missing public field, so SetValue then throws and the scene build stops.
        typeof(T).GetField("chooseUI").SetValue(script, Choices(game));
        typeof(T).GetField("QuestionTrans").SetValue(script, game.Find("question"));
        // Balloons are the marks in these games, with their right child hidden.
        typeof(T).GetField("ballonTrans").SetValue(script, Marks(game.Find("balloons"), "right"));
        typeof(T).GetField("drgonTrans").SetValue(script, game.Find("dragons"));
        // Binds the quit handler by method name to this script instance. CreateDelegate throws if
        // T has no QuitBtnClick that takes a Button.
        Wire(game, "btn_quit", (Action<Button>)Delegate.CreateDelegate(typeof(Action<Button>), script, "QuitBtnClick"));
    }

    private static void Dollmachine()
    {
        Transform main = Canvas().Find("main");
        PutToy toys = main.GetComponent<PutToy>();
        toys.shelves = main.Find("shelves");
        for (int i = 0; i < 4; i++)
        {
            // Shelves 0 to 3 sit 300 apart at x = -450, -150, 150 and 450, y = 300, and all start
            // inactive.
            Transform shelf = Node(toys.shelves, i.ToString(), -450 + 300 * i, 300);
            shelf.GetComponent<UGUIDrag>();
            shelf.Find("shadow");
            shelf.gameObject.SetActive(false);
        }
        Transform scroll = Node(main, "ItemView/box1/ScrollRect", 0, 300);
        ScrollRect rect = scroll.GetComponent<ScrollRect>();
        // The scroll view scrolls its Content child horizontally.
        rect.content = (RectTransform)scroll.Find("Content");
        rect.horizontal = true;
        scroll.Find("ItemPrefab/icon").GetComponent<UGUIDrag>();
        // ItemView sits at (0, -600) and the back button at (800, 300).
        Node(main, "ItemView", 0, -600);
        Node(main, "btn_back", 800, 300);
        Wire(main, "btn_back", toys.OnBtnBack);
        dollTIp tip = main.Find("tip").GetComponent<dollTIp>();
        Wire(main, "tip/btn_quit", tip.QuitBtnClick);
    }
}
