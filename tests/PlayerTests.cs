/*
 * Plays rounds through Game.play and checks the ship. The tests cover where keyboard, pad and
 * mouse input go on each screen, flight, facing, screen wrap and camera follow. They also cover
 * the boost upgrade and its rest time, screen shake after a kill, and the aim and cooldown of the
 * first ability. Positions and velocities are read from the player's transform and Rigidbody after
 * waits of game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static ClassManager cm => ClassManager.instance;

    [Fact]
    public void inputGoesToTheScreenThatOwnsIt()
    {
        Session s = Game.play();
        Game.quiet(s);
        s.run("UpKeyboard");
        s.run("wait 0.3");
        // Holding up for 0.3 s lifts the ship above 0.5 on y, and flying by keyboard leaves the
        // input method at Mouse.
        Assert.True(cm.player.transform.position.y > 0.5f);
        s.run("UpKeyboard");
        Assert.Equal(InputMethod.Mouse, GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>().inputMethod);

        s.run("Cancel");
        Assert.Equal((InputType.Paused, 0f), (cm.inputManager.inputType, Time.timeScale));
        Vector3 before = cm.player.transform.position;
        // While paused, down moves the pause cursor to the effects row instead of moving the ship,
        // which stays where it was.
        Assert.Contains("PauseSfxButton: < Sound Effects: 5 >  {selected}", s.run("DownKeyboard"));
        s.run("wait 0.2");
        Assert.Equal(before, cm.player.transform.position);
        s.run("Cancel");
        Assert.Equal((InputType.Playing, 1f), (cm.inputManager.inputType, Time.timeScale));

        s.run("ControllerShopReroll");
        Assert.Null(Game.find("ShopPanel"));
        // F1 shows the frame counter during play, and the next press hides it.
        s.run("key F1");
        s.run("wait 0.2");
        Assert.Equal("50", Game.text("FpsText"));
        Assert.Contains("hidden: FpsText", s.run("key F1"));

        // In the shop, right moves the cursor to the quest reroll button and F1 shows no frame
        // counter. Stick aiming marks the controller as active, and Cancel returns to play.
        Game.shop(s);
        Assert.Contains("QuestRerollButton: ReRoll: $1000  {selected}", s.run("RightKeyboard"));
        s.run("key F1");
        s.run("wait 0.3");
        Assert.Null(Game.find("FpsText"));
        s.run("AimHorizontal 0.8");
        Assert.Equal(InputMethod.Controller, GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>().inputMethod);
        s.run("Cancel");
        Assert.Equal(InputType.Playing, cm.inputManager.inputType);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void theShipFliesFacesItsCourseWrapsAndIsFollowedByTheCamera()
    {
        Session s = Game.play();
        Game.quiet(s);
        s.run("RightKeyboard");
        s.run("wait 0.5");
        s.run("RightKeyboard");
        Rigidbody body = cm.player.GetComponent<Rigidbody>();
        Assert.True(body.velocity.x > 3);
        // Flying right turns the first child to 270 degrees, and the camera rig trails between the
        // origin and the ship.
        Assert.Equal(270f, cm.player.transform.GetChild(0).eulerAngles.z, 0);
        Transform rig = Game.find("CameraRig").transform;
        Assert.True(rig.position.x > 0.5f && rig.position.x < cm.player.transform.position.x);

        // Placed just inside the right edge, the ship crosses it within 0.1 s and reappears past
        // -15.5 on the left at the same height.
        cm.player.transform.position = new Vector3(15.95f, 2, 0);
        s.run("wait 0.1");
        Assert.True(cm.player.transform.position.x < -15.5f);
        Assert.Equal(2f, cm.player.transform.position.y, 1);
    }

    [Fact]
    public void forwardWinsOverBackwardAndLeftOverRight()
    {
        Session s = Game.play();
        Game.quiet(s);
        // With all four directions pressed, up beats down and left beats right, so the ship heads
        // up and to the left.
        foreach (string line in new[] { "UpKeyboard", "DownKeyboard", "LeftKeyboard", "RightKeyboard" }) s.run(line);
        s.run("wait 0.5");
        Rigidbody body = cm.player.GetComponent<Rigidbody>();
        Assert.True(body.velocity.y > 3 && body.velocity.x < -3);
    }

    [Fact]
    public void boostNeedsTheUpgradeAndTwoSecondsOfRest()
    {
        Session s = Game.play();
        Game.quiet(s);
        Rigidbody body = cm.player.GetComponent<Rigidbody>();
        s.run("Boost");
        Assert.Equal(Vector3.zero, body.velocity);
        cm.upgradeAssetManager.applyUpgradeById(28);
        s.run("Boost");
        float boosted = body.velocity.magnitude;
        Assert.True(boosted > 10);
        s.run("wait 1");
        // A boost one second after the last one does not bring the speed back up. After 2.1 s a
        // boost works again, and Select triggers it too.
        s.run("Boost");
        Assert.True(body.velocity.magnitude < boosted);
        s.run("wait 1.1");
        s.run("Select");
        Assert.True(body.velocity.magnitude > 10);
    }

    [Fact]
    public void aKillShakesTheScreenOnlyWithTheSettingOnAndNotWhilePaused()
    {
        Session s = Game.play();
        Game.quiet(s);
        Transform camera = Camera.main.transform;
        GameObject kill()
        {
            GameObject enemy = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
            s.run("wait 0.04");
            enemy.GetComponent<BulletTaker>().kill(true, false);
            return enemy;
        }
        // A kill shifts the camera away from its rest position, and the camera settles back within
        // 0.44 s.
        kill();
        s.run("wait 0.04");
        Assert.NotEqual(Vector3.zero, camera.localPosition);
        s.run("wait 0.4");
        Assert.Equal(Vector3.zero, camera.localPosition);

        s.run("Cancel");
        kill();
        s.run("wait 0.1");
        // While the game is paused a shake does not advance, so the camera offset holds still.
        Vector3 held = camera.localPosition;
        s.run("wait 0.1");
        Assert.Equal(held, camera.localPosition);
        s.run("Cancel");
        s.run("wait 0.5");

        // With screen shake turned off, a kill leaves the camera at rest.
        GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>().setScreenShake(false);
        kill();
        s.run("wait 0.04");
        Assert.Equal(Vector3.zero, camera.localPosition);
    }

    [Fact]
    public void theSniperAimsAtTheMouseAndWaitsOutItsCooldown()
    {
        Session s = Game.play();
        Game.quiet(s);
        // A mouse point to the right of the ship sends the shot along x with almost no speed on y.
        s.run("mouse 1200 500");
        s.run("AbilityOne");
        s.run("wait 0.04");
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Single(bullets);
        Assert.True(bullets[0].GetComponent<Rigidbody>().velocity.x > 15);
        Assert.Equal(0f, bullets[0].GetComponent<Rigidbody>().velocity.y, 1);
        UnityEngine.UI.Image bar = Game.find("CooldownBar1").GetComponent<UnityEngine.UI.Image>();
        s.run("wait 0.2");
        // Partway through the cooldown the bar is between 0.3 and 0.7 full and no second shot has
        // been fired. About 0.5 s in, the held trigger fires again.
        Assert.InRange(bar.fillAmount, 0.3f, 0.7f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        s.run("wait 0.3");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
        s.run("AbilityOne");

        s.run("AimHorizontal -1");
        s.run("wait 0.5");
        s.run("ControllerAbilityOne");
        s.run("wait 0.04");
        // The newest bullet is the one nearest the origin, where the ship sits, and the left stick
        // sent it to the left.
        GameObject newest = GameObject.FindGameObjectsWithTag("Bullet").OrderBy(b => b.transform.position.magnitude).First();
        Assert.True(newest.GetComponent<Rigidbody>().velocity.x < -15);
        Assert.Empty(Engine.errors);
    }
}
