// Jobs 24-27: tutorials, minimap and map, dialogs, card collection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static Scene5;

// What the Unity inspector and editor do: wire serialized private fields, make UI objects, click, run context menus.
static class Scene5
{
    /// <summary>
    /// Without DeclaredOnly, GetMethods also returns inherited public and protected members, but
    /// not private methods of base classes.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Returns the target so Set calls can be chained. GameTest.Set walks up the base types until
    /// one declares the field.
    /// </summary>
    public static T Set<T>(this T target, string field, object value)
    {
        GameTest.Set(target, field, value);
        return target;
    }

    /// <summary>
    /// A RectTransform is always added first. SetParent with worldPositionStays false keeps the
    /// local layout values instead of the world position.
    /// </summary>
    public static GameObject Ui(string name, Component parent = null, params Type[] components)
    {
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Uses the default SetParent, which keeps the new object's world position. Callers then set
    /// localPosition themselves where it matters.
    /// </summary>
    public static Transform Child(string name, Component parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go.transform;
    }

    public static T Ui<T>(string name, Component parent = null) where T : Component { return Ui(name, parent, typeof(T)).GetComponent<T>(); }

    public static void RunContextMenu(Component target, string item)
    {
        // Single throws if no method or more than one method carries the label. The ?. skips
        // methods that have no ContextMenu attribute.
        target.GetType().GetMethods(All).Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(target, null);
    }

    // The canvas stack that windows register with.
    public static void UIManagerInScene() { Engine.Build(() => Ui<UIManager>("Canvas")); }
}

public class InterfaceTests : GameTest
{
    [Fact]
    public void Tutorial_ShortTutorial_LiftsButtonThenAdvancesOnClickAndTap()
    {
        Button attack = null; RectTransform hud = null, fade = null; Text message = null;
        ShortTutorial tutorial = null; ShortTutorialUI ui = null;
        Engine.Build(() =>
        {
            hud = Ui<GTAUIManager>("HUD").GetComponent<RectTransform>();
            attack = Ui("Attack", hud, typeof(Button), typeof(UIManagebleElement)).GetComponent<Button>();
            // Typed BUTTON to match push.buttonsToPush, which is how the push step finds the
            // Attack button to highlight.
            attack.GetComponent<UIManagebleElement>().type = UIElement.BUTTON;
            new GameObject("UIChanger").AddComponent<UIChanger>();
            ui = Ui<ShortTutorialUI>("TutorialUI");
            fade = Ui<RectTransform>("Fade", ui);
            message = Ui<Text>("Message", ui);
            // Fills the private serialized fields the way the inspector would, chained through the
            // Set extension.
            ui.Set("_fade", fade).Set("_tutorialMessage", message).Set("_panelUnderMessageBox", Ui<Image>("Panel", ui).rectTransform);
            var push = new GameObject("Push").AddComponent<PushButtonsTutorialStep>().Set("_message", "Hit to attack");
            push.buttonsToPush.Add(UIElement.BUTTON);
            push.allotmentSettings = new[] { new AllotmentSettings { useOutline = true } };
            var tap = new GameObject("Tap").AddComponent<PushAnywhereTutorialStep>().Set("_message", "Tap to go on");
            tutorial = new GameObject("Tutorial").AddComponent<ShortTutorial>()
                .Set("_steps", new List<ShortTutorialStep> { push, tap }).Set("_tutorialUI", ui);
        });
        Engine.Step(2);
        Assert.Equal("Hit to attack", message.text);
        // While the push step runs, the button is moved under the fade panel and gets an outline,
        // because useOutline is true.
        Assert.Same(fade, attack.transform.parent);
        Assert.NotNull(attack.GetComponent<NicerOutline>());

        Click(attack);
        Engine.Step(2);
        Assert.Same(hud, attack.transform.parent);
        // The outline component is destroyed rather than nulled, so Unity's == is needed to see
        // that it is gone.
        Assert.True(attack.GetComponent<NicerOutline>() == null);
        Assert.Equal("Tap to go on", message.text);

        // A left-mouse press satisfies the tap step; after the last step both the tutorial and its
        // UI are switched off.
        Input.Press(KeyCode.Mouse0);
        Engine.Step(2);
        Assert.False(tutorial.gameObject.activeSelf || ui.gameObject.activeSelf);
        Click(attack); // a click after the last step does nothing
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MiniMap_MarkFollowsObjectInsideTheRim_AndTheMapShowsIt()
    {
        Engine.RegisterPrefab("Mark", () => Ui("Mark", null, typeof(Image), typeof(MiniMapMark)));
        Engine.RegisterPrefab("Icon", () => Ui("Icon", null, typeof(Image)));
        // AllMarks is static, so it is cleared to keep marks left by earlier tests out of the
        // lookup.
        MiniMapMark.AllMarks.Clear();
        Transform marks = null, shop = null; GameObject map = null;
        Engine.Build(() =>
        {
            new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
            Ui("MiniMap", null, typeof(RawImage), typeof(MiniMapSpriteController));
            marks = Ui<MiniMapMarksController>("Marks").Set("_baseMiniMapMark", Resources.Load<Transform>("Mark")).transform;
            ((RectTransform)marks).sizeDelta = new Vector2(200, 200); // marks are 100 wide: rim radius 50
            shop = new GameObject("Shop", typeof(IndicateObjOnMap)).transform;
            shop.position = new Vector3(15, 0, 20);
            map = Ui("Map", Ui<ScrollRect>("Scroll"), typeof(RawImage), typeof(MapIntializator));
            map.GetComponent<MapIntializator>().Set("_iconPrefub", Resources.Load<Transform>("Icon"));
            map.SetActive(false);
        });
        Engine.Step(5);
        RectTransform mark = marks.GetComponentsInChildren<MiniMapMark>().Single(m => m.Target == shop).GetComponent<RectTransform>();
        // The world x and z map to the mark's x and y. (15, 20) lies 25 from the centre, inside
        // the rim of 50, so it is not moved.
        Assert.Equal(new Vector2(15, 20), mark.anchoredPosition);
        shop.position = new Vector3(300, 0, 400);
        Engine.Step(1);
        // (300, 400) lies 500 away, so the mark is pulled back to the rim along the same
        // direction: (300, 400) / 500 × 50 = (30, 40).
        Assert.Equal(30f, mark.anchoredPosition.x, 3);
        Assert.Equal(40f, mark.anchoredPosition.y, 3);

        // Activating the map builds its icons. The shop icon uses the unscaled world x and z,
        // giving (300, 400, 0).
        map.SetActive(true);
        Assert.Equal(2, map.transform.childCount); // the shop, then the player
        Assert.Equal(new Vector3(300, 400, 0), map.transform.GetChild(0).localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Dialog_Accept_RunsCallbackUnpausesAndCloses()
    {
        Engine.RegisterPrefab("DialogWindow", () =>
        {
            var w = Ui("DialogWindow", null, typeof(Canvas), typeof(DialogWindow)).GetComponent<DialogWindow>();
            w.acceptButton = Ui<Button>("Yes", w);
            w.discardButton = Ui<Button>("No", w);
            w.questionText = Ui<Text>("Question", w);
            return w.gameObject;
        });
        UIManagerInScene();
        string answer = null;
        DialogWindow dialog = DialogWindow.Show("Leave the level?", () => answer = "yes", () => answer = "no");
        Engine.Step(1);
        // After one step the dialog has paused the game and its Canvas is on top of the UIManager
        // stack.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UIManager.isTopWindow(dialog.GetComponent<Canvas>()));

        // The callback runs and the time scale comes back during the click itself, before any
        // step. The window object goes away on the next frame.
        Click(dialog.acceptButton);
        Assert.Equal("yes", answer);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(1);
        Assert.True(dialog == null);
        AppInfo.Instance.Pause = false;
    }

    [Fact]
    public void Notification_WithoutParameters_PinsToTheTopAndClosesOnClick()
    {
        Parts.RegisterNotice();
        bool clicked = false;
        UINotification.ShowNotification(null, "Quest completed", 0f, false, () => clicked = true);
        var notice = UnityEngine.Object.FindObjectOfType<UINotification>();
        Assert.Equal(new Vector2(400, 100), notice.notificationPanel.sizeDelta);
        // A pivot of (0.5, 1) is the centre of the top edge, so the 400×100 panel hangs down from
        // the top.
        Assert.Equal(new Vector2(0.5f, 1f), notice.notificationPanel.pivot);
        Click(notice.notificationPanel.GetComponent<Button>());
        Engine.Step();
        Assert.True(clicked && notice == null);
    }

    [Fact]
    public void Collection_FragmentsFillCardsInOrder_AndCardsOpenOnlyInOrder()
    {
        Engine.RegisterPrefab("CollectionUI", () =>
        {
            var ui = Ui("CollectionUI", null, typeof(Canvas), typeof(CollectionUI)).GetComponent<CollectionUI>();
            ui.itemsContainer = ui.mainWindow = Ui<RectTransform>("Main", ui);
            var card = ui.collectionItemButtonPrefab = Ui("Card", null, typeof(Image), typeof(CollectionItemButton)).GetComponent<CollectionItemButton>();
            card.card = card.cross = card.GetComponent<Image>();
            Ui<Text>("Count", card.slider = Ui<Slider>("Slider", card));
            card.openItem = Ui<Button>("Open", card);
            return ui.gameObject;
        });
        var alerts = new List<string>();
        // Collects every logged text so the alert message can be looked for afterwards.
        Engine.Logged += (type, text) => alerts.Add(text);
        // Taxi needs 2 fragments and tank 1. Fragments go in order: the first leaves taxi in
        // Progress at 1 of 2, the second completes taxi, and the third completes tank.
        Collection.Instance.items = new List<CollectionItem> { new CollectionItem { id = "taxi", countFragments = 2 }, new CollectionItem { id = "tank", countFragments = 1 } };
        Func<string, CollectionItemState> state = id => Collection.GetItemByIDStatic(id).CurrentItemState;
        UIManagerInScene();
        Collection.AddFragmentNextCardStatic();
        Assert.Equal(CollectionItemState.Progress, state("taxi"));
        Collection.AddFragmentNextCardStatic();
        Collection.AddFragmentNextCardStatic();
        Assert.Equal(CollectionItemState.Success, state("tank"));

        CollectionUI.ShowStatic();
        Engine.Step(1);
        CollectionItemButton[] cards = CollectionUI.Instance.itemsContainer.GetComponentsInChildren<CollectionItemButton>();
        // Opening tank while taxi is still closed only logs the alert and leaves tank at Success.
        // Once taxi is opened, tank can open.
        cards[1].ClickCard();
        Assert.Contains("[AlertWindow] " + XLocalization.Get("open_all_previous_card"), alerts);
        Assert.Equal(CollectionItemState.Success, state("tank"));
        cards[0].ClickCard();
        cards[1].ClickCard();
        Assert.Equal(CollectionItemState.Open, state("tank"));
        AppInfo.Instance.Pause = false;
        Assert.Empty(Engine.Exceptions);
    }
}
