/*
 * Drives training duels against the AI through the same commands the host uses. Train starts each
 * test: it clears the saved prefs, opens the Lobby with a single minigame, picks a character and
 * level, and enters the duel. PickLock, Drag and Shoot then play the round with mouse, touch and
 * key commands, and Run.Until steps frames until a condition holds. Duel and Gun are read again on
 * each access, so they follow whatever duel is current, including a new one loaded later in the
 * same test.
 */
using System.Linq;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests
{
    static DuelManager Duel => DuelManager.instance;
    static Gun Gun => Duel.shootMG.gun;

    /// <summary>Lobby, then a training game at this level with only this minigame, its cinematic skipped.</summary>
    public static void Train(int level, string miniGame, int character = 3)
    {
        // Deleting the prefs file first keeps a difficulty saved by an earlier test from carrying
        // into this one.
        Run.FreshPrefs();
        Run.New("Lobby", miniGame);
        LobbyManager.s_Singleton.lobbyPlayer.charIndex = character;
        // Only a level above the saved difficulty raises it: the assignment sets difficulty to
        // level and passes that same value to SetupButtons, so Train(0, ...) leaves the panel as
        // it is.
        if (GameManager.instance.difficulty < level)
            GameManager.instance.difficultySelectionPanel.SetupButtons(GameManager.instance.difficulty = level);
        // Space is held for 0.1 s of game time, five frames at the default 0.02 s, before it is
        // released.
        Run.Do("click Level" + level, "key Space down", "wait 0.1", "key Space up");
    }

    static Vector2 Screen(Transform t) => Camera.main.WorldToScreenPoint(t.position);

    /// <summary>
    /// Moves in equal steps; with the default 10 steps from (100, 500) to (900, 500), each move
    /// advances 80 px, so the first lands at (180, 500). Returns the output of the final release
    /// command.
    /// </summary>
    static string Drag(Vector2 from, Vector2 to, int steps = 10)
    {
        Run.Do($"mouse {from.x} {from.y} down");
        for (int i = 1; i <= steps; i++)
        {
            Vector2 p = from + (to - from) * (i / (float)steps);
            Run.Do($"mouse {p.x} {p.y} move");
        }
        return Run.Do($"mouse {to.x} {to.y} up");
    }

    /// <summary>Drags each pin up until it glows, then lets it go.</summary>
    public static void PickLock()
    {
        var lockPick = (LockPick)Duel.currentMG;
        foreach (Transform pin in lockPick.pinsTransform)
        {
            Vector2 p = Screen(pin);
            Run.Do($"mouse {p.x} {p.y} down");
            // Raises the finger 8 px at a time until the pin's first child shows the lock's
            // realClose colour, then releases it.
            while (pin.GetChild(0).GetComponent<Renderer>().sharedMaterial.color != lockPick.realClose)
            {
                p.y += 8;
                Run.Do($"mouse {p.x} {p.y} move");
            }
            Run.Do($"mouse {p.x} {p.y} up");
        }
    }

    /// <summary>A rifle's chamber at its opened position, a revolver's turned to its opened angle.</summary>
    static bool ChamberOpen => Gun.chamber is ChamberRifle rifle
        ? rifle.transform.localPosition == rifle.openedPosition.localPosition
        : Mathf.Abs(Gun.chamber.transform.localEulerAngles.z - Gun.chamber.openedAngle) < 0.01f;

    /// <summary>The shoot: waits for the open chamber, drags the bullet in, waits for the close, taps.</summary>
    public static void Shoot()
    {
        Run.Until(() => ChamberOpen);
        Run.Do("wait 0.4");
        Drag(Screen(Gun.startBulletPos), Screen(Gun.endBulletPos));
        Run.Until(() => !Gun.bullet.activeSelf);
        // After the chamber closes, a press and release at a fixed screen point fires the gun.
        Run.Do("wait 0.4", "mouse 500 500 down", "mouse 500 500 up");
    }

    [Fact]
    public void TrainingStartsDuelAgainstAIWithLobbyChoices()
    {
        Train(3, "LockPick");

        Player human = Duel.players[0], ai = Duel.players[1];
        Assert.Same(human, Duel.player);
        Assert.True(human.isLocalPlayer);
        Assert.False(ai.isLocalPlayer);
        Assert.True(Duel.aiPlay);
        Assert.Same(ai, Duel.aiPlayer.player);
        Assert.Equal(3, Duel.aiPlayer.difficulty);
        // Tuple comparison checks name, character, suit, skin and colour together, so a failure
        // shows all five at once.
        Assert.Equal(("You", 3, 2, 1, Color.blue), (human.playerName, human.charIndex, human.suitIndex, human.skinIndex, human.color));
        Assert.Equal(("AI", 5, 1, 0, Color.red), (ai.playerName, ai.charIndex, ai.suitIndex, ai.skinIndex, ai.color));
        Assert.False(LobbyManager.s_Singleton.mainMenu.activeSelf);
        // Character 3 shoots with the rifle.
        Assert.Equal(CharInfo.instance.gunPrefabs[1].name, Gun.name);
        Assert.IsType<ChamberRifle>(Gun.chamber);

        // The minigame's character is the human's, in the material of its suit and skin.
        Transform character = ((LockPick)Duel.currentMG).character.transform;
        // For character 3, child 3 of the minigame character is shown and child 0 is hidden.
        Assert.True(character.GetChild(3).gameObject.activeSelf);
        Assert.False(character.GetChild(0).gameObject.activeSelf);
        // The indices [2, 1] are the human's suitIndex 2 and skinIndex 1 asserted above.
        Assert.Equal(CharInfo.instance.suitSkinAr[2, 1].color, character.GetChild(3).GetComponent<Renderer>().sharedMaterial.color);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void LockPickThenShootWinsTheRound(int character)
    {
        Train(0, "LockPick", character);
        // Character 3 gets a rifle chamber and character 4 a revolver's Chamber, so both gun types
        // are covered.
        Assert.IsType(character % 2 == 1 ? typeof(ChamberRifle) : typeof(Chamber), Gun.chamber);
        Assert.Equal(0f, Duel.player.progressBar.value);

        PickLock();
        Assert.Equal(1f, Duel.player.progressBar.value);

        Run.Until(() => ChamberOpen);
        Assert.True(Gun.gameObject.activeInHierarchy);
        Assert.Equal(0, Duel.player.roundsWon);
        Shoot();
        Assert.False(Gun.bullet.activeSelf);
        Assert.Equal(Vector3.zero, Gun.chamber.transform.localPosition);
        // The angle is compared to 3 decimal places, since a float Euler angle is rarely exactly
        // 0.
        Assert.Equal(0f, Gun.chamber.transform.localEulerAngles.z, 3);
        Assert.True(Gun.fireSmoke.isPlaying);
        Assert.Equal(1, Gun.audioSourceObject.playCount);
        Assert.Equal(1, Duel.player.roundsWon);
        Assert.Equal(0, Duel.aiPlayer.player.roundsWon);
    }

    [Fact]
    public void ShakingWithTheAccelerometerReachesTheGun()
    {
        Train(0, "ShakeMG");
        // Alternates the tilt between +3 and -3 on x every 0.06 s; the 400-shake limit, about 24 s
        // of game time, turns a stall into a failure instead of an endless loop.
        for (int i = 0; !ChamberOpen; i++)
        {
            Assert.True(i < 400);
            Run.Do(i % 2 == 0 ? "tilt 3 0 0" : "tilt -3 0 0", "wait 0.06");
        }
        Assert.Equal(1f, Duel.player.progressBar.value);
        // The AI bar is only partly filled, so the human finished first.
        Assert.InRange(Duel.aiPlayer.player.progressBar.value, 0.01f, 0.99f);
    }

    [Fact]
    public void ClickingTheShownButtonsWinsTheHorseRace()
    {
        Train(0, "HorseRace");
        var race = (HorseRace)Duel.currentMG;
        // On each frame, clicks whichever race button is currently shown, then stops once the
        // gun's chamber has opened.
        Run.Until(() =>
        {
            Button shown = race.buttons.FirstOrDefault(b => b.gameObject.activeSelf);
            if (shown != null) Run.Do("click " + shown.name);
            return ChamberOpen;
        });
        Assert.True(Duel.player.horse.rb.position.x >= race.raceEndPos);
        Assert.True(Duel.aiPlayer.player.horse.rb.position.x < race.raceEndPos);
        Assert.InRange(Duel.aiPlayer.player.progressBar.value, 0.01f, 0.99f);
    }

    [Fact]
    public void DraggingTheWheelWinsTheTrainRace()
    {
        Train(0, "TrainRace");
        var race = (WheelRoll)Duel.currentMG;
        Rigidbody2D body = Duel.player.GetComponent<Rigidbody2D>();
        Run.Until(() =>
        {
            // Each pass drags left to right across 800 px at mid-height.
            Drag(new Vector2(100, 500), new Vector2(900, 500));
            return ChamberOpen;
        });
        Assert.True(body.position.x >= race.raceEndPos);
        Assert.NotEqual(0f, race.wheel.localEulerAngles.z);
        Assert.InRange(Duel.aiPlayer.player.progressBar.value, 0.01f, 0.99f);
    }

    /// <summary>
    /// Measures the game time from entering the duel until the AI wins a round with the human idle,
    /// failing after 40 s.
    /// </summary>
    static float AIWinTime(int level)
    {
        Train(level, "ShakeMG");
        float start = Time.time;
        Run.Until(() => Duel.aiPlayer.player.roundsWon == 1, 40);
        return Time.time - start;
    }

    [Fact]
    public void AIWinsAnIdleRoundSoonerAtAHigherLevelAndTheLoserStops()
    {
        float slow = AIWinTime(0);
        float fast = AIWinTime(7);
        // The message shows both times when the assertion fails.
        Assert.True(fast < slow / 2, fast + " vs " + slow);

        // The human's shaking no longer counts, and the bars are hidden until the next round.
        float progress = Duel.player.progressBar.value;
        Run.Do("key Space down", "wait 1", "key Space up");
        Assert.Equal(progress, Duel.player.progressBar.value);
        Assert.False(Duel.player.progressBar.gameObject.activeSelf);
        MiniGame lost = Duel.currentMG;
        // After another 1.2 s the finished minigame is destroyed.
        Run.Do("wait 1.2");
        // Uses the == of UnityEngine.Object, under which a destroyed object equals null;
        // Assert.Null would check only the bare reference.
        Assert.True(lost == null);
        Assert.Equal(0f, Duel.player.progressBar.value);
    }

    [Fact]
    public void TheAIStopsWhenTheHumanWinsTheRound()
    {
        Train(0, "LockPick");
        PickLock();
        Shoot();
        // The AI's progress is captured after the human's shot; it must stay frozen for the next
        // 1.5 s.
        float aiProgress = Duel.aiPlayer.player.progressBar.value;
        Run.Do("wait 1.5");
        Assert.Equal(aiProgress, Duel.aiPlayer.player.progressBar.value);
        Assert.Equal(0, Duel.aiPlayer.player.roundsWon);
    }

    [Fact]
    public void RoundsCountToFirstToThenRematchOrMenu()
    {
        Train(7, "ShakeMG");
        // Lowering firstTo to 2 makes the game end after the AI's second round win.
        Duel.firstTo = 2;
        Run.Until(() => Duel.aiPlayer.player.roundsWon == 1, 40);
        Assert.False(Duel.endPanel.activeSelf);
        Run.Until(() => Duel.aiPlayer.player.roundsWon == 2, 40);
        Assert.True(Duel.endPanel.activeSelf);

        // The AI asked for a rematch at the end; the human's vote starts a new game.
        Run.Do("click Rematch");
        Assert.False(Duel.endPanel.activeSelf);
        Assert.All(Duel.players, p => Assert.Equal(0, p.roundsWon));

        // The whole second game must end within 60 s of game time.
        Run.Until(() => Duel.endPanel.activeSelf, 60);
        Run.Do("click Menu");
        // Equals null because DuelManager.instance is gone or destroyed once the menu is loaded.
        Assert.True(Duel == null);
        Assert.True(LobbyManager.s_Singleton.mainMenu.activeSelf);
        Assert.True(GameManager.instance.proposeRewardPanel.activeSelf);

        // A lost game unlocks nothing.
        Run.Do("click CloseOffer");
        // Difficulty stays at 7 after a lost game.
        Assert.Equal(7, GameManager.instance.difficulty);
        Assert.False(GameManager.instance.difficultySelectionPanel.victoryScreen.activeSelf);

        // A second game loads a new duel with its own two players.
        Run.Do("click Level7");
        // Exactly two players, so none are left over from the previous duel.
        Assert.Equal(2, Duel.players.Count);
    }
}
