/*
 * Checks the Moregames list. With no server answering it falls back to a built-in list; served
 * from a local loopback server, it reads the list and icons from the test data folder. The lite
 * build reads a different list. GAME_HOSTS and Master.LiteVersion are cleared in a finally block,
 * since the process and static state carry over to later tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class MoreGamesTests
{
	/// <summary>
	/// Half a second of loop gives the list and its icons time to load.
	/// </summary>
	static MenuView OpenMoreGames()
	{
		Play.Start();
		MenuView view = Play.Open("Moregames");
		PlayerLoop.Run(0.5f);
		return view;
	}

	static string[] Titles(MenuView view)
	{
		return view.GetComponentsInChildren<MoreBox>().Select(b => b.LblTitle.text).ToArray();
	}

	[Fact]
	public void ListComesFromTheServerElseTheBuiltInOneAndAClickOpensTheGame()
	{
		// The port is between 20000 and 39999.
		int port = 20000 + new System.Random().Next(20000);
		try
		{
			// The server is down: the built-in list.
			Play.Fresh();
			// Sends every host to the loopback port; with nothing listening there, the built-in
			// list of seven shows.
			Environment.SetEnvironmentVariable("GAME_HOSTS", "*=http://127.0.0.1:" + port);
			Assert.Equal(7, Titles(OpenMoreGames()).Length);

			// The using block disposes the listener at the end, even if an assert fails.
			using (System.Net.HttpListener server = LoopbackServer.Start(port, Path.Combine(AppContext.BaseDirectory, "data")))
			{
				Play.Fresh();
				MenuView view = OpenMoreGames();
				Assert.Equal(new[] { "GLIDER SCHOOL", "AIRLINER CAPTAIN" }, Titles(view));
				Assert.All(view.GetComponentsInChildren<MoreBox>(), b => Assert.NotNull(b.TexIcon.mainTexture));
				// Keyboard navigation runs Back, first, second, Back.
				UIButtonKeysE back = view.transform.Find("Back").GetComponent<UIButtonKeysE>();
				MoreBox first = view.GetComponentsInChildren<MoreBox>()[0];
				// The Back button moves down to the first game, and the second game moves down to
				// Back.
				Assert.Same(first.GetComponentInChildren<UIButtonKeysE>(), back.selectOnDown);
				Assert.Same(back, view.GetComponentsInChildren<MoreBox>()[1].GetComponentInChildren<UIButtonKeysE>().selectOnDown);

				first.transform.Find("Button").gameObject.SendMessage("OnClick");
				// A click sends a MoreChoose analytics event carrying the game's name.
				Assert.Equal("MoreChoose", Analytics.Sent.Last().Key);
				Assert.Equal("GLIDER SCHOOL", Analytics.Sent.Last().Value["product_name"]);
				Assert.Equal("http://127.0.0.1/games/glider", first.Url);

				// The lite build reads its own list.
				Play.Fresh();
				Master.LiteVersion = true;
				Assert.Equal(new[] { "GLIDER SCHOOL", "TOWER CONTROL" }, Titles(OpenMoreGames()));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_HOSTS", null);
			Master.LiteVersion = false;
		}
	}
}
