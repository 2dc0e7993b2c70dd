/*
 * Plays the Title and Lobby menus through host commands: the gun carousel, the volume sliders and
 * their saved levels, a LAN match list, the loading screen, and scenery that follows tilt, time
 * and touch. Each test starts its own run with Run.New, so objects are looked up by name again
 * after every load.
 */
using System.Collections.Generic;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuSceneTests
{
    static Vector2 Screen(Transform t) => Camera.main.WorldToScreenPoint(t.position);

    [Fact]
    public void DraggingTheGunCarouselScrollsSizesAndCentresTheNearest()
    {
        Run.New("Lobby");
        // The phone is untouched: the menu camera has turned to its default tilt.
        Run.Do("wait 3");
        // The last argument 0 compares to whole degrees.
        Assert.Equal(30f, MenuReference.instance.mainCam.eulerAngles.x, 0);
        var carousel = Run.Get<GunSelectionUI>("GunCarousel");
        Transform[] guns = carousel.weapons;
        float y = Screen(guns[0]).y;

        // Drags left from x 540 to 160 without releasing: mid-drag, gun 1 sits near but not yet at
        // the centre, and it is already larger than gun 2.
        Run.Do($"mouse 540 {y} down", $"mouse 400 {y} move", $"mouse 160 {y} move");
        Assert.InRange(guns[1].position.x, 0.5f, 2.5f);
        Assert.True(guns[1].localScale.x > guns[2].localScale.x);
        // After the release and 0.5 s of settling, gun 1 snaps to x 0 at full size and gun 0
        // shrinks to unselectedSize.
        Run.Do($"mouse 160 {y} up", "wait 0.5");
        Assert.Equal(0f, guns[1].position.x, 3);
        Assert.Equal(Vector3.one, guns[1].localScale);
        Assert.Equal(carousel.unselectedSize, guns[0].localScale.x, 3);

        // A finger dragging back brings the first gun to the centre; a press outside the band does nothing.
        Run.Do($"touch 300 {y} began", $"touch 900 {y} moved", $"touch 900 {y} ended", "wait 0.5");
        Assert.Equal(0, carousel.GetSelectedGun());
        // The press at height 1900 is outside the carousel's band.
        Run.Do("mouse 540 1900 down", "mouse 100 1900 move", "mouse 100 1900 up");
        Assert.Equal(0f, guns[0].position.x, 3);
    }

    [Fact]
    public void VolumeSlidersSetTheMixerSaveTheLevelAndComeBackNextRun()
    {
        Run.FreshPrefs();
        Run.New("Lobby");
        var volume = Run.Get<VolumeController>("Volume");
        Run.Do("click VolumeButton");
        Assert.True(volume.panel.activeSelf);

        Run.Do("slide VolumeSlider 0.5", "slide MusicSlider 0.1");
        volume.masterMixer.GetFloat("SFXVolume", out float sfx);
        volume.masterMixer.GetFloat("MusicVolume", out float music);
        // The expected values equal 20·log10 of the slider level: 0.5 gives about -6.02 dB and 0.1
        // gives -20 dB.
        Assert.Equal(-6.02f, sfx, 2);
        Assert.Equal(-20f, music, 2);
        Assert.Equal("Volume2", volume.volIcon.sprite.name);
        Assert.Equal("Music1", volume.musIcon.sprite.name);
        Run.Do("click VolumeButton");
        Assert.False(volume.panel.activeSelf);

        // The second run reuses the same prefs file, since FreshPrefs is not called again.
        Run.New("Lobby");
        Assert.Equal(0.5f, Run.Get<Slider>("VolumeSlider").value);
        Assert.Equal(0.1f, Run.Get<Slider>("MusicSlider").value);
    }

    [Fact]
    public void ABroadcastListsAMatchWhoseButtonJoinsIt()
    {
        Run.New("Lobby");
        Run.Do("broadcast ::ffff:10.0.0.5 NetworkManager:10.0.0.5:7788");
        GameObject button = Run.Get<JoinButton>("JoinButton").gameObject;
        Assert.Same(Run.Get<Transform>("MatchList"), button.transform.parent);
        Assert.Equal("local", button.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

        Run.Do("click JoinButton");
        LobbyManager lm = LobbyManager.s_Singleton;
        Assert.Equal(("10.0.0.5", 7788, true), (lm.networkAddress, lm.networkPort, lm.isNetworkActive));
    }

    [Fact]
    public void PlayLoadsTheLobbyBehindTheChosenLoadingScreenThatAnyKeyDismisses()
    {
        var log = new List<string>();
        // Debug output is captured to check the logged link; the finally block restores
        // Console.WriteLine so later tests print normally.
        Debug.output = log.Add;
        try
        {
            Run.New("Title");
            Run.Do("click Link", "click StyleRadial", "click Play");
            Assert.Contains("[Application] would open https://example.com/duel", log);
        }
        finally
        {
            Debug.output = System.Console.WriteLine;
        }
        Run.Do("wait 0.1");
        Assert.NotNull(Run.Get<DifficultySelection>("DifficultyPanel"));
        // The radial ring is full once loading has finished.
        Assert.Equal(1f, Run.Get<Image>("Ring").fillAmount);
        Assert.True(Run.Get<LO_PressAnyKey>("PressAnyKey").gameObject.activeInHierarchy);

        Run.Do("key Space down");
        // Find returns null once the loading screen is gone.
        Assert.Null(StandIn.Find("LoadingScreen"));
    }

    [Fact]
    public void MenuSceneryFollowsCameraTiltAndTime()
    {
        Run.New("Lobby");
        Transform cam = MenuReference.instance.mainCam;
        // A tilt of y -1 holds the phone upright; a tilt of x -1 lays it on its side.
        Run.Do("tilt 0 -1 0", "wait 3");
        float upright = cam.eulerAngles.x;
        Run.Do("tilt -1 0 0", "wait 3");
        Assert.Equal(30f, upright, 0);
        // eulerAngles lie in 0 to 360, so a value above 180 is shifted down by 360; for example
        // 359.9 becomes -0.1 before it is compared with 0.
        Assert.Equal(0f, cam.eulerAngles.x > 180 ? cam.eulerAngles.x - 360 : cam.eulerAngles.x, 0);

        Transform billboard = StandIn.Find("Billboard").transform;
        // A dot product of -1 means the billboard's forward points straight away from the camera.
        Assert.Equal(-1f, Vector3.Dot(billboard.forward, (cam.position - billboard.position).normalized), 3);
        Renderer waterfall = Run.Get<Renderer>("Waterfall");
        // The waterfall texture scrolls 0.75 per second of game time.
        Assert.Equal(Time.time * 0.75f, waterfall.sharedMaterial.GetTextureOffset("_MainTex").y, 3);

        var bullet = Run.Get<Rigidbody2D>("MenuBullet");
        Vector2 p = Screen(bullet.transform);
        // Grabs the bullet and drags it 80 px right in two moves, then lets one frame pass.
        Run.Do($"touch {p.x} {p.y} began", $"touch {p.x + 40} {p.y} moved", $"touch {p.x + 80} {p.y} moved", "wait 0.02");
        Assert.Equal(2.42f, bullet.position.x, 1);
        Run.Do($"touch {p.x + 80} {p.y} ended");
        // Letting go switches the bullet's gravity on at scale 2.
        Assert.Equal(2f, bullet.gravityScale);

        // Released, it bounces on the ground and comes to rest on screen, where a finger grabs it again.
        Run.Do("wait 0.3");
        Assert.True(bullet.velocity.y > 0);
        Run.Do("wait 3");
        Transform ground = StandIn.Find("MenuGround").transform;
        // At rest, the bullet's position is 1 unit above the ground's position.
        Assert.Equal(ground.position.y + 1f, bullet.position.y, 3);
        Assert.Equal(0f, bullet.velocity.y);
        p = Screen(bullet.transform);
        Assert.InRange(p.y, 0, UnityEngine.Screen.height);
        // Dragging 80 px up lifts the bullet more than 0.2 units above its resting height.
        Run.Do($"touch {p.x} {p.y} began", $"touch {p.x} {p.y + 40} moved", $"touch {p.x} {p.y + 80} moved", "wait 0.02");
        Assert.True(bullet.position.y > ground.position.y + 1.2f);
    }
}
