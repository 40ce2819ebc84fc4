/*
 * Checks the games through Host: every test loads a scene, places the ball directly, plays frames
 * or clicks, and then asserts on bodies, scores, drawn text or sounds. Console output is captured,
 * so each AudioSource.Play line can be counted as a sound. The static scores on Setup and Setup1
 * persist across loads, and tests set them to reach a match's end quickly. Durations are whole
 * frames of Host.Step, so 0.04 is two frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads a scene through the example's Host, as the program joins the scripts, and plays it.
public class GameTests
{
	readonly StringWriter output = new StringWriter();
	readonly Host host = new Host();

	/// <summary>
	/// Sends all console output, including the sound lines and Load's messages, into output.
	/// </summary>
	public GameTests() => Console.SetOut(output);

	Rigidbody2D Body(string name) => host.Get<Rigidbody2D>(name);

	/// <summary>
	/// Skips the serve and sets the ball's state directly. The next frame moves it from there.
	/// </summary>
	void Throw(float x, float y, float vx, float vy)
	{
		Body("Ball").position = new Vector2(x, y);
		Body("Ball").velocity = new Vector2(vx, vy);
	}

	/// <summary>
	/// Counts the lines that are exactly "Name plays". Trim strips the '\r' of Windows line
	/// endings.
	/// </summary>
	int Plays(string sound) => output.ToString().Split('\n').Count(l => l.Trim() == sound + " plays");

	static void Near(float x, float y, Vector2 v)
	{
		Assert.Equal(x, v.x, 3);
		// Compares to three decimal places.
		Assert.Equal(y, v.y, 3);
	}

	[Fact]
	public void MenuLoadsTheClickedSceneWithTheClickSound()
	{
		host.Load("MainScreen");
		// "Nowhere" is not a scene, so the menu stays. The later count of 2 shows that this click
		// still played its sound.
		host.Click("Nowhere");
		Assert.Equal("MainScreen", host.scene);
		host.Click("OnePlayer");
		Assert.Equal("OnePlayer", host.scene);
		Assert.Equal(2, Plays("Click"));
	}

	[Fact]
	public void MenuQuitPlaysTheClickAndEndsTheRun()
	{
		host.Load("MainScreen");
		host.Click("Quit");
		Assert.True(host.quit);
		Assert.Equal(1, Plays("Click"));
	}

	[Fact]
	public void BallWaitsTwoSecondsAtTheCentreThenIsServedToEitherSide()
	{
		host.Load("OnePlayer");
		// That is 99 frames with the ball still at rest. The runs of 2 seconds below, 100 frames
		// each, find it served.
		host.Run(1.98f);
		Near(0, 0, Body("Ball").position);
		Near(0, 0, Body("Ball").velocity);
		// Twenty fresh serves make it all but certain that both signs of vx turn up.
		var served = Enumerable.Range(0, 20).Select(_ =>
		{
			host.Load("OnePlayer");
			host.Run(2);
			return Body("Ball").velocity;
		}).ToList();
		Assert.All(served, v => Assert.Equal((10f, 3f), (Math.Abs(v.x), v.y)));
		Assert.Contains(served, v => v.x > 0);
		Assert.Contains(served, v => v.x < 0);
	}

	[Fact]
	public void PaddleHitsSpeedTheBallUpAndWallsOnlyBounceIt()
	{
		host.Load("OnePlayer");
		// Sent up into the top wall: within 5 frames only vy flips, and no Hit plays.
		Throw(0, 4.7f, 3, 10);
		host.Run(0.1f);
		Near(3, -10, Body("Ball").velocity);
		Assert.Equal(0, Plays("Hit"));

		// Setting the pitch to 0 first lets the range check below prove that the hit changed it.
		host.Get<AudioSource>("Hit").pitch = 0;
		Throw(-4.9f, 0, -10, 0);
		host.Run(0.1f, KeyCode.W);
		Near(10.5f, 2, Body("Ball").velocity);
		Assert.Equal(1, Plays("Hit"));
		Assert.InRange(host.Get<AudioSource>("Hit").pitch, 0.8f, 1.4f);
	}

	[Fact]
	public void PaddleHitsHoldTheBallsSpeedWithinItsLimits()
	{
		host.Load("OnePlayer");
		// After two frames, the assert expects speeds of 25 and 40 to come back held to 20 and 35.
		Throw(-4.9f, 0.9f, -25, -40);
		host.Run(0.04f);
		Near(20, -35, Body("Ball").velocity);
		Throw(4.9f, -0.9f, 25, 40);
		host.Run(0.04f);
		Near(-20, 35, Body("Ball").velocity);
	}

	[Fact]
	public void GoalsScoreForTheFarPlayerAndTheBallIsServedAgainASecondLater()
	{
		host.Load("OnePlayer");
		Throw(6.5f, 0, 10, 0);
		host.Run(0.04f);
		Assert.Equal((1, 0), (Setup.P1Score, Setup.P2Score));
		Near(0, 0, Body("Ball").position);
		Near(0, 0, Body("Ball").velocity);
		// With the two earlier frames, this makes 50 frames, one second, and the ball is still at
		// rest. It is moving two frames later.
		host.Run(0.96f);
		Near(0, 0, Body("Ball").velocity);
		host.Run(0.04f);
		Assert.Equal(10, Math.Abs(Body("Ball").velocity.x));

		Throw(-6.5f, 0, -10, 0);
		host.Run(0.04f);
		Assert.Equal((1, 1), (Setup.P1Score, Setup.P2Score));

		Throw(3, 2, 10, 3);
		host.Get<BallCont>("Ball").stopBall();
		Near(0, 0, Body("Ball").position);
		Near(0, 0, Body("Ball").velocity);
	}

	[Fact]
	public void KeyboardPaddleFollowsItsKeys()
	{
		host.Load("TwoPlayers");
		// With both keys held, the paddle goes up, and with none it stops.
		var cases = new[] { (new[] { KeyCode.UpArrow }, 10f), (new[] { KeyCode.DownArrow }, -10f), (new[] { KeyCode.UpArrow, KeyCode.DownArrow }, 10f), (new KeyCode[0], 0f) };
		foreach (var (keys, velocity) in cases)
		{
			host.Run(0.04f, keys);
			Assert.Equal(velocity, Body("P2").velocity.y);
		}
	}

	[Fact]
	public void ComputerPaddleMovesToWhereTheBallWillCrossWhileItComes()
	{
		host.Load("OnePlayer");
		// The ball is always thrown from the centre. While it comes at P2 (vx > 0), P2 moves with
		// the sign of vy. With no vy, or with the ball going away, P2 stays still.
		foreach (var (y, vx, vy, velocity) in new[] { (0f, 10f, 5f, 10f), (0f, 10f, -5f, -10f), (.3f, 10f, 0f, 0f), (0f, -10f, 5f, 0f), (0f, -10f, -5f, 0f) })
		{
			Throw(0, y, vx, vy);
			host.Run(Host.Step);
			Assert.Equal(velocity, Body("P2").velocity.y);
		}
	}

	[Fact]
	public void OnePlayerSetupFitsWallsAndPaddlesToTheScreen()
	{
		host.Load("OnePlayer");
		// With the defaults, unit = 10 / 600, so top = 300 × unit = 5 and side = 400 × unit ≈
		// 6.667. Walls must lie just outside these edges, and paddles 75 pixels inside them.
		float unit = 2 * host.Get<Camera>("Main Camera").orthographicSize / Screen.height, top = Screen.height / 2 * unit, side = Screen.width / 2 * unit;
		var wall = host.Get<BoxCollider2D>("TWall");
		Assert.Equal(top, wall.offset.y - wall.size.y / 2, 3);
		Assert.True(wall.size.x > 2 * side);
		wall = host.Get<BoxCollider2D>("BWall");
		Assert.Equal(-top, wall.offset.y + wall.size.y / 2, 3);
		wall = host.Get<BoxCollider2D>("RWall");
		Assert.Equal(side, wall.offset.x - wall.size.x / 2, 3);
		Assert.True(wall.size.y > 2 * top);
		wall = host.Get<BoxCollider2D>("LWall");
		Assert.Equal(-side, wall.offset.x + wall.size.x / 2, 3);
		Assert.Equal(-side + 75 * unit, host.Find("P1").transform.position.x, 2);
		Assert.Equal(side - 75 * unit, host.Find("P2").transform.position.x, 2);
	}

	[Fact]
	public void OnePlayerMatchEndsAtFivePoints()
	{
		host.Load("OnePlayer");
		// One more point ends the match. Three seconds lets the end screen be drawn as exactly
		// these four texts.
		Setup.P1Score = 4;
		Throw(6.5f, 0, 10, 0);
		host.Run(3);
		Assert.Equal(new[] { "5", "0", "You Win!", "Back to Main Menu" }, GUI.drawn);
		Assert.Equal(1, Plays("Win"));
		Near(0, 0, Body("Ball").position);
		host.Click("Back to Main Menu");
		Assert.Equal("MainScreen", host.scene);

		host.Load("OnePlayer");
		Setup.P2Score = 4;
		Throw(-6.5f, 0, -10, 0);
		host.Run(0.1f);
		Assert.Contains("You Lose...", GUI.drawn);
		Assert.Equal(1, Plays("Lose"));
	}

	[Fact]
	public void TwoPlayerMatchNamesTheWinnerAndKeepsItsOwnScores()
	{
		Setup.P1Score = 3;
		host.Load("TwoPlayers");
		Setup1.P1Score = 4;
		Throw(6.5f, 0, 10, 0);
		host.Run(0.1f);
		Assert.Contains("P1  Win!", GUI.drawn);
		// Setup's score is untouched by the two-player goal, which shows that Setup1 keeps its own
		// scores.
		Assert.Equal(3, Setup.P1Score);

		host.Load("TwoPlayers");
		Setup1.P2Score = 4;
		Throw(-6.5f, 0, -10, 0);
		host.Run(0.1f);
		Assert.Contains("P2  Win!", GUI.drawn);
	}
}
