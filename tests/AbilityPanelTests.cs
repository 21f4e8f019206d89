/*
 * Drives the shop's ability reorder panel through a session and checks slot texts, button labels,
 * equipped counts and the input mode. panel() starts a game, quiets it, puts Bomb in the first
 * free slot beside Sniper, opens the shop and clicks ReOrderButton, and both tests begin from that
 * state. One test works the panel by clicking buttons; the other moves the selection with keyboard
 * commands and uses Select and Cancel.
 */
using UnityEngine;
using Xunit;

public class AbilityPanelTests
{
    static ClassManager cm => ClassManager.instance;

    static Session panel()
    {
        Session s = Game.play();
        Game.quiet(s);
        cm.playerAbilityController.setUpgradeInFirstOpenSlot(cm.upgradeAssetManager.bomb);
        Game.shop(s);
        s.run("click ReOrderButton");
        Assert.Equal(InputType.Shop_Ability_Panel, cm.inputManager.inputType);
        return s;
    }

    [Fact]
    public void slotsArePickedUpPlacedSwappedAndRemoved()
    {
        Session s = panel();
        Assert.Equal(("ability 1: ", "Sniper", "Cooldown: 0.5s"), (Game.text("Ability1Input"), Game.text("Ability1Name"), Game.text("Ability1Cooldown")));
        Assert.Equal(("Bomb", "Cooldown: 10s"), (Game.text("Ability2Name"), Game.text("Ability2Cooldown")));

        // Clicking a Swap button picks that slot up: SwapButton3 then reads Set and the held
        // slot's cooldown text goes blank.
        var lines = s.run("click SwapButton1");
        Assert.Contains("SwapButton3: Set", lines);
        Assert.Equal("", Game.text("Ability1Cooldown"));
        s.run("click SwapButton2");
        Assert.Equal("Sniper", Game.text("Ability2Name"));
        // Placing Sniper in slot two leaves Bomb held, so Done keeps the panel open, and
        // SwapButton4 then drops Bomb into empty slot four, leaving slot one empty.
        s.run("click AbilityDoneButton");
        Assert.NotNull(Game.find("AbilityPanel"));
        s.run("click SwapButton4");
        Assert.Equal(("Bomb", "Swap"), (Game.text("Ability4Name"), Game.text("SwapButton1")));

        // Removing Bomb leaves only Sniper equipped; removing the empty slot three changes
        // nothing.
        s.run("click RemoveButton4");
        Assert.Equal("", Game.text("Ability4Cooldown"));
        Assert.Equal(1, cm.playerAbilityController.getEquippedAbilityCount());
        s.run("click RemoveButton3");
        Assert.Equal(1, cm.playerAbilityController.getEquippedAbilityCount());

        // With nothing held, Done closes the panel and returns input to the shop.
        lines = s.run("click AbilityDoneButton");
        Assert.Null(Game.find("AbilityPanel"));
        Assert.Equal(InputType.Shop, cm.inputManager.inputType);
        Assert.Contains("AbilityTwoText: ability 2: Sniper", lines);
        Assert.Equal(Ability.None, cm.playerAbilityController.abilityOne.ability);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void theCursorWalksTheSwapAndRemoveColumnsThroughDone()
    {
        Session s = panel();
        // Up from the starting selection lands on Done; Up again reaches SwapButton4, and Down
        // from RemoveButton4 comes back to Done and then to SwapButton1.
        Assert.Contains("AbilityDoneButton: Done  {selected}", s.run("UpKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("SwapButton4: Swap  {selected}", s.run("UpKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("RemoveButton4: Remove  {selected}", s.run("RightKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("AbilityDoneButton: Done  {selected}", s.run("DownKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("SwapButton1: Swap  {selected}", s.run("DownKeyboard"));
        s.run("wait 0.2");
        s.run("Select");
        Assert.Equal("Set", Game.text("SwapButton1"));
        // Cancel while a slot is held keeps the panel and the hold: Select on slot two then puts
        // Sniper there, and the Bomb it picks up goes to slot one.
        s.run("Cancel");
        Assert.NotNull(Game.find("AbilityPanel"));
        s.run("DownKeyboard");
        s.run("Select");
        Assert.Equal("Sniper", Game.text("Ability2Name"));
        s.run("wait 0.2");
        s.run("UpKeyboard");
        s.run("Select");
        Assert.Equal("Bomb", Game.text("Ability1Name"));
        // With nothing held, Cancel closes the panel.
        s.run("Cancel");
        Assert.Null(Game.find("AbilityPanel"));
    }
}
