/*
 * Runs the game once as a console program. It starts a local save server, builds the menu against
 * that server's address and prints what was loaded. It then moves to the in-game scene and turns
 * the device, jumps, attacks, runs frames and presses Home, printing state after each step. It
 * ends by saving, printing what was saved, and merging the server's copy back with LoadOnline.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

SaveServer server = new SaveServer ();
Console.WriteLine ("save server: " + server.url);

Host.BuildMenu (server.url);
Console.WriteLine ("loaded: jumps " + TG_Statistic.instance.jumpTimes + ", coins " + TG_Statistic.instance.coinWallet
	+ ", language " + TG_LanguageManager.instance.languageID + ", signed in as " + TG_MobileManager.instance.playerID);
Console.WriteLine ("scale " + TG_GameManager.instance.scale + ", resolution " + Screen.width + "x" + Screen.height);

SceneManager.LoadScene (TG_GameManager.instance.inGameScene);
Host.BuildInGame ();

// Set before the frame, so that this frame turns the screen to LandscapeRight.
Input.deviceOrientation = DeviceOrientation.LandscapeRight;
Host.Frame ();
TG_GameManager.instance.Jump ();
TG_GameManager.instance.Attack ();
Console.WriteLine ("jump and attack: jumps " + TG_Statistic.instance.jumpTimes + ", in the air " + !TG_PlayerManager.instance.mainCharControl.isGrounded
	+ ", attacking " + TG_PlayerManager.instance.mainCharControl.isAttacking + ", orientation " + Screen.orientation);
for (int i = 0; i < 50; i++)
	Host.Frame ();
Console.WriteLine ("after 50 frames: in the air " + !TG_PlayerManager.instance.mainCharControl.isGrounded
	+ ", attacking " + TG_PlayerManager.instance.mainCharControl.isAttacking);

Host.Frame (KeyCode.Home);
Console.WriteLine ("Home: paused " + TG_StaticVars.instance.settingScreen.gameObject.activeSelf + ", time scale " + Time.timeScale);

// Writes the file under the data folder and, when signed in, also posts the progress to the
// server.
TG_SaveLoad.Save ();
Console.WriteLine ("saved to " + TG_SaveLoad.path + ": costumes " + TG_CostumeManager.instance.FindUnlockedCostumeToString ()
	+ ", hostages " + TG_HostageManager.instance.FindUnlockedHostageToString () + ", coins " + TG_Statistic.instance.coinWallet
	+ ", challenges " + string.Join (",", TG_DataFunction.instance.gameData.currentChallengesID));

TG_DataFunction.instance.LoadOnline ();
