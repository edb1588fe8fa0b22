/*
 * Lists open duels from the server and lets the player join one or re-create their own. Enabling
 * the page clears the list, fetches it, and builds one row per duel; each row's buttons send
 * messages back to this object. duelSelected posts a join request, and JoinDuel stores the reply
 * in DuelInfo before starting the Freekick scene once the message box closes. If the server
 * answers "self", a confirm box either re-creates the same duel through CreateSameDuel and
 * WaitForNewDuel or refreshes the list. Static box events are removed again in refreshDuels,
 * CreateSameDuel and OnDisable so handlers don't pile up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JoinGame : MonoBehaviour
{
	public DuelMainScript DuelScript;
	public GameObject joinListe;
	public GameObject duelMainObject;
	
	void OnEnable() 
	{
		DuelScript.currentPage = DuelMainScript.PageTypes.joingame;
		refreshDuels ();
	}

	void OnDisable() 
	{
		// Removes handlers that JoinDuel may have left if the page closes before a box is
		// answered; removing a handler that was never added does nothing.
		MesajKutusu.mesajKapandi -= start_join_game;
		OnayKutusu.onaylandi -= CreateSameDuel;
		OnayKutusu.reddedildi -= refreshDuels;
	}

	private void refreshDuels() {
		// refreshDuels is itself the reddedildi handler, so it drops both confirm subscriptions
		// first to keep them from firing on a later box.
		OnayKutusu.reddedildi -= refreshDuels;
		OnayKutusu.onaylandi -= CreateSameDuel;
		Loading.goster ();
		// Old rows are destroyed before the new request, so a refresh doesn't show each duel
		// twice.
		foreach (Transform eleman in joinListe.transform) {
			Destroy(eleman.gameObject);
		}
		WWW connection = new WWW(DuelMainScript.generateDuelURL("cmd=list_duels"));
		StartCoroutine(DownloadDuels(connection));
	}

	IEnumerator DownloadDuels (WWW www) {
		yield return www;

		Loading.gizle ();

		if (www.error == null) {
			// Expects a JSON array of duel objects whose fields are all strings, which is why each
			// value is cast to string before parsing.
			var dict = OldPrime31.Json.jsonDecode(www.text);
			
			if(dict is System.Collections.ArrayList) {
				if(((System.Collections.ArrayList)dict).Count > 0) {

					foreach(Hashtable duel in (System.Collections.ArrayList)dict) {
						GameObject eleman=  (GameObject)GameObject.Instantiate(Resources.Load("eleman"));
						eleman.transform.parent=joinListe.transform;
						eleman.transform.localPosition = new Vector3(0,0,-20);
						eleman.transform.localScale = new Vector3(1,1,1);
						// Points the play and picture button messages at this object, so clicks
						// reach its handlers with the clicked child as argument.
						eleman.GetComponent<Eleman>().buttonPlay.GetComponent<UIButtonMessage>().target = gameObject;
						eleman.GetComponent<Eleman>().resim.GetComponent<UIButtonMessage>().target = gameObject;

						eleman.GetComponent<Eleman>().id = Double.Parse((string)duel["id"]);
						eleman.GetComponent<Eleman>().player.GetComponent<UILabel>().text = (string)duel["name"];
						eleman.GetComponent<Eleman>().player_id = Double.Parse((string)duel["user_id"]);
						eleman.GetComponent<Eleman>().mode.GetComponent<UILabel>().text = game_mode((string)duel["mode"]);
						// Formats the bet with group separators and no decimals, e.g. "12500"
						// shows as "12,500" in an en-US culture.
						eleman.GetComponent<Eleman>().bet.GetComponent<UILabel>().text = String.Format("{0:n0}", Double.Parse((string)duel["bet"]));

						// Each row downloads its picture in its own coroutine, so pictures arrive
						// in any order after the grid is laid out.
						WWW resim = new WWW ("http://graph.facebook.com/" + (string)duel["user_id"] + "/picture");
						StartCoroutine (DownloadProfilePicture (resim, eleman.GetComponent<Eleman>().resim));
					}
					joinListe.GetComponent<UIGrid>().repositionNow=true;
				} else {
					// An empty array shows one "jointonew" row whose play button targets
					// duelMainObject instead of this object.
					GameObject jointonew=  (GameObject)GameObject.Instantiate(Resources.Load("jointonew"));
					jointonew.GetComponent<Eleman>().buttonPlay.GetComponent<UIButtonMessage>().target = duelMainObject;
					jointonew.transform.parent=joinListe.transform;
					jointonew.transform.localPosition = new Vector3(0,0,-20);
					jointonew.transform.localScale = new Vector3(1,1,1);
				}
			} else {
				MesajKutusu.olustur("Server Error","Please try again later");
			}
		} else {
			MesajKutusu.olustur("Server Error","Please try again later");
		}
	}
	
	IEnumerator DownloadProfilePicture( WWW www, GameObject resim ) 
	{
		yield return www;
		
		if( www.error == null )
		{
			// A refresh can destroy the row before its picture arrives, and a destroyed Unity
			// object compares equal to null.
			if(resim!=null) {
				resim.GetComponent<UITexture>().material= new Material(Shader.Find("Unlit/Transparent Colored"));
				resim.GetComponent<UITexture>().material.mainTexture = www.texture;
			}
			
		}
	}

	void profileClicked(GameObject duel) {
		// The clicked object is a child of the row, so Eleman is read from its parent.
		Application.OpenURL("http://www.facebook.com/" + duel.transform.parent.GetComponent<Eleman>().player_id);
	}

	void duelSelected(GameObject duel) {
		Loading.goster ();
		WWW connection = new WWW(DuelMainScript.generateDuelURL("cmd=join_duel&duel_id=" + duel.transform.parent.GetComponent<Eleman>().id));
		StartCoroutine(JoinDuel(connection));
	}

	IEnumerator JoinDuel (WWW www) {
		yield return www;
		Loading.gizle ();

		var dict = OldPrime31.Json.jsonDecode(www.text);

		if (www.error == null && dict is Hashtable) {

			if(((Hashtable)dict).ContainsKey("error")) { //server returned an error
				if(((Hashtable)dict).ContainsKey("extra")) {//there is extra info about the error
					string extra = (string)((Hashtable)dict)["extra"];
					// Stores bet and mode so CreateSameDuel can post a new duel with the same
					// values.
					if(extra == "self") { //player tries to join his own game
						DuelInfo.last_bet = Double.Parse((string)((Hashtable)dict)["bet"]);
						DuelInfo.game_mode = (string)((Hashtable)dict)["mode"];

						OnayKutusu.olustur("Game Expired", (string)((Hashtable)dict)["error"],"Create","Cancel");
						OnayKutusu.onaylandi += CreateSameDuel;
						OnayKutusu.reddedildi += refreshDuels;
					} else {
						MesajKutusu.olustur("Error", (string)((Hashtable)dict)["error"]);
					}
				} else{
					MesajKutusu.olustur("Error", (string)((Hashtable)dict)["error"]);
				}
			}
			else if(((Hashtable)dict).ContainsKey("game_id")) { //joined the game successfuly

				DuelInfo.game_id = Double.Parse((string)((Hashtable)dict)["game_id"]);
				DuelInfo.opponent_score = Double.Parse((string)((Hashtable)dict)["opponent_score"]);
				DuelInfo.last_bet = Double.Parse((string)((Hashtable)dict)["bet"]);
				DuelInfo.opponent_name = (string)((Hashtable)dict)["opponent_name"];
				DuelInfo.game_mode = (string)((Hashtable)dict)["mode"];
				// The joining player is secondPlayer and has to beat the stored opponent_score.
				DuelInfo.player_type = DuelInfo.Player_Type.secondPlayer;

				// Sets the board name from the mode; any other mode leaves CurrentBoard unchanged.
				switch(DuelInfo.game_mode) {
				case "timeattack10":
				case "timeattack60":
					PlayerPrefs.SetString("CurrentBoard","TIME ATTACK");
					break;
				case "arcade1":
				case "arcade10":
					PlayerPrefs.SetString("CurrentBoard","ARCADE");
					break;
				}

				MesajKutusu.olustur("Duel Starting", DuelInfo.opponent_name + " has scored " + DuelInfo.opponent_score + ". You must score higher to win the duel!");

				// The scene loads only after the player closes this message.
				MesajKutusu.mesajKapandi += start_join_game;
			} else {
				MesajKutusu.olustur("Server Error","Please try again later1");
			}
		} else {
			MesajKutusu.olustur("Server Error","Please try again later2");
		}
	}

	void start_join_game(){
		Loading.goster ();
		Application.LoadLevelAsync ("Freekick");
	}

	/// <summary>
	/// Unknown codes, including "arcade10", fall to "10 Ball".
	/// </summary>
	static string game_mode(string input) {
		switch (input) {
		case "timeattack10":
			return "10 Seconds";
		case "timeattack60":
			return "60 Seconds";
		case "arcade1":
			return "1 Ball";
		default:
			return "10 Ball";
		}
	}

	void CreateSameDuel() {
		// Both handlers are dropped first so one answer can't trigger the confirm actions again.
		OnayKutusu.onaylandi -= CreateSameDuel;
		OnayKutusu.reddedildi -= refreshDuels;
		Loading.goster ();
		WWW connection = new WWW(DuelMainScript.generateDuelURL("cmd=create_duel&public=1&bet=" + DuelInfo.last_bet + "&mode=" + DuelInfo.game_mode));
		StartCoroutine(WaitForNewDuel(connection));
	}

	IEnumerator WaitForNewDuel (WWW www) {
		yield return www;
		
		var dict = OldPrime31.Json.jsonDecode(www.text);
		
		if (www.error == null && dict is Hashtable) {
			
			if(((Hashtable)dict).ContainsKey("error")) { //server returned an error
				MesajKutusu.olustur("Error", (string)((Hashtable)dict)["error"]);
				// Loading is hidden only on failure; on success it stays up while Freekick loads.
				Loading.gizle ();
			}
			else if(((Hashtable)dict).ContainsKey("game_id")) { //Duel is ready, we can play!
				DuelInfo.game_id = Double.Parse((string)((Hashtable)dict)["game_id"]);
				DuelInfo.player_type = DuelInfo.Player_Type.firstPlayer;

				switch(DuelInfo.game_mode) {
				case "timeattack10":
				case "timeattack60":
					PlayerPrefs.SetString("CurrentBoard","TIME ATTACK");
					break;
				case "arcade1":
				case "arcade10":
					PlayerPrefs.SetString("CurrentBoard","ARCADE");
					break;
				}

				Application.LoadLevelAsync("Freekick");
			}else {
				MesajKutusu.olustur("Server Error","Please try again later1");
				Loading.gizle ();
			}
		} else {
			MesajKutusu.olustur("Server Error","Please try again later2");
			Loading.gizle ();
		}


	}
}
