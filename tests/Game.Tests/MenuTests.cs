/*
 * Drives the menu manager's message box in a started game. Each test opens a box and fires its
 * buttons' click events directly. It then checks which callbacks ran, how many times, and which
 * menu is current afterwards.
 */
using UnityEngine;
using WelbeVel.UI;
using Xunit;

public class MenuTests : GameRun
{
    static MenuManager Menus { get { return MenuManager.Instance; } }

    [Fact]
    public void AMessageBoxShowsItsTextAndConfirmRunsItsCallback()
    {
        Start();
        int confirmed = 0, cancelled = 0;
        var box = Menus.MessageBox("Sail at dawn?", "Orders", MessageType.Default, () => confirmed++, () => cancelled++);
        EngineHost.Step();
        Assert.Equal(Scenes.MessageBox, Menus.currentMenu.Id);
        // The title is the second argument and the body text the first, so the box swaps their
        // order.
        Assert.Equal(("Orders", "Sail at dawn?"), (box.TitelText.text, box.Text.text));

        box.ConfirmButton[0].onClick.Invoke();
        Assert.Equal((1, 0), (confirmed, cancelled));
        // Confirming closes the box and returns to the main menu, so the box's own object ends up
        // inactive.
        Assert.Equal(Scenes.MainMenu, Menus.currentMenu.Id);
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void EachBoxRunsOnlyItsOwnCallbackOnce()
    {
        Start();
        int first = 0, firstCancel = 0, second = 0;
        var box = Menus.MessageBox("First", "", MessageType.Default, () => first++, () => firstCancel++);
        box.CancelButton[0].onClick.Invoke();
        Menus.MessageBox("Second", "", MessageType.Default, () => second++);
        // `box` still holds the object returned for the first message. The expected counts show
        // that its confirm button now runs the second message's callback, and that the repeated
        // tap adds nothing.
        box.ConfirmButton[0].onClick.Invoke();
        box.ConfirmButton[0].onClick.Invoke();

        Assert.Equal((0, 1, 1), (first, firstCancel, second));
        Assert.Equal(Scenes.MainMenu, Menus.currentMenu.Id);
    }
}
