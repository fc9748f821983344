/*
 * Draws one entry of an on-screen kill feed, either killer and victim tags with a kill icon
 * between them or a single tag with a suicide overlay, and fades and removes itself after a set
 * time. One of the two Init methods sets what to show, UpdateLocation may push it down to stack
 * below other entries, OnGUI redraws it every GUI pass, and Update fades it. It shares
 * Globals.kill_msg_active with other code and removes its own GameObject from that collection
 * before destroying itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillMessage : MonoBehaviour {
	public Texture2D[] playerTags = new Texture2D[4];
    public Texture2D[] playerTagsRed = new Texture2D[4];
    public Texture2D[] playerTagsBlue = new Texture2D[4];

    public Texture2D suicideOverlay;
	public Texture2D killIcon;

    private float alpha = 1.0f;
    /// <summary>
    /// Tags are drawn at half their texture size, on top of Globals.scale_factor.
    /// </summary>
    private float hexa_scaling = 0.5f;
    string type_left;
    int id_left;
    string type_right;
    int id_right;


    string type_suicide;
    int id_suicide;

    bool suicide;
    float msg_elapsed;
    /// <summary>
    /// Vertical offset in pixels from the top 5% line of the screen, grown by UpdateLocation.
    /// </summary>
    float spacing = 0;
    bool team_kill;
    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Each call moves the entry down one scaled tag height plus a scaled 10 px gap; with a tag
    /// height of 128 and scale_factor 1 that is 128 * 0.5 + 10 = 74 px per call.
    /// </summary>
    public void UpdateLocation()
    {
        spacing += playerTags[0].height * Globals.scale_factor * hexa_scaling + 10 * Globals.scale_factor;
    }
    /// <summary>
    /// Maps a character type to a fixed index 0 to 3; any other string, including null, falls back
    /// to index 0, so the array must hold at least four textures.
    /// </summary>
    Texture2D GetTextureByType(string type, Texture2D[] tex)
    {
        switch(type){
            case "Sherman":
                return tex[0];
            case "Helmut":
                return tex[1];
            case "Nikolai":
                return tex[2];
            case "Louis":
                return tex[3];
        }

        return tex[0];


    }

    public void InitKillMessage(string type_killer, int id_killer, string type_killed, int id_killed, bool teamkill)
    {
        type_left = type_killer;
        type_right = type_killed;
        id_left = id_killer;
        id_right = id_killed;
        team_kill = teamkill;
    }

    public void InitSuicideMessage(string type, int id)
    {
        type_suicide = type;
        id_suicide = id;
        // Setting this flag makes OnGUI ignore the killer and victim fields.
        suicide = true;
    }

    void OnGUI()
    {
        // Alpha is lowered by Update during the fade-out, so every texture drawn below fades
        // together.
        GUI.color = new Color(Color.white.r, Color.white.g, Color.white.b, alpha);
        // With w as the scaled tag width, left spans center - 1.5w to center - 0.5w, middle spans
        // center - 0.5w to center + 0.5w, and right spans center + 0.5w to center + 1.5w.
        Rect left = new Rect(Screen.width * 0.5f - playerTags[0].width * 1.5f * Globals.scale_factor * hexa_scaling,
            Screen.height * 0.05f + spacing,
            playerTags[0].width * Globals.scale_factor * hexa_scaling,
            playerTags[0].height * Globals.scale_factor * hexa_scaling);

        Rect right = new Rect(Screen.width * 0.5f + playerTags[0].width * 0.5f * Globals.scale_factor * hexa_scaling,
            Screen.height * 0.05f + spacing,
            playerTags[0].width * Globals.scale_factor * hexa_scaling,
            playerTags[0].height * Globals.scale_factor * hexa_scaling);

        Rect middle = new Rect(Screen.width * 0.5f - playerTags[0].width * 0.5f * Globals.scale_factor * hexa_scaling,
            Screen.height * 0.05f + spacing,
            playerTags[0].width * Globals.scale_factor * hexa_scaling,
            playerTags[0].height * Globals.scale_factor * hexa_scaling);

        // The kill icon is centered horizontally, and vertically on the tag row, at scale_factor
        // without the half-size tag scaling.
        Rect killIconPos = new Rect(Screen.width * 0.5f - killIcon.width * 0.5f* Globals.scale_factor,
                                    Screen.height * 0.05f + spacing + playerTags[0].height * 0.5f * Globals.scale_factor * hexa_scaling - killIcon.height *0.5f*Globals.scale_factor,
                                    killIcon.width * Globals.scale_factor,
                                    killIcon.height * Globals.scale_factor);
        
        
        // In two-versus-two mode tags come from the red or blue set chosen by player id; otherwise
        // the uncolored playerTags set is used.
        if (CharacterAssets.two_versus_two)
        {
            if (suicide)
            {
                Texture2D[] playerTagsLeft = new Texture2D[4];
                if (id_suicide == 1 || id_suicide == 2)
                {
                    playerTagsLeft = playerTagsRed;
                }
                else
                {

                    playerTagsLeft = playerTagsBlue;
                }
                // Shifted half a width right as in free-for-all, so the overlay fits on its left.
                GUI.DrawTexture(new Rect(middle.x + middle.width * 0.5f, middle.y, middle.width, middle.height), GetTextureByType(type_suicide, playerTagsLeft));
                GUI.DrawTexture(new Rect(killIconPos.x - middle.width * 0.5f, killIconPos.y, killIconPos.width, killIconPos.height), suicideOverlay);
            }
            else
            {
                Texture2D[] playerTagsLeft = new Texture2D[4];
                Texture2D[] playerTagsRight = new Texture2D[4];

                if (id_left == 0 || id_left == 1)
                {
                    playerTagsLeft = playerTagsRed;
                }
                else
                {

                    playerTagsLeft = playerTagsBlue;
                }
                if (id_right == 1 || id_right == 2)
                {
                    playerTagsRight = playerTagsRed;
                }
                else
                {

                    playerTagsRight = playerTagsBlue;
                }

                GUI.DrawTexture(left, GetTextureByType(type_left, playerTagsLeft));
                GUI.DrawTexture(right, GetTextureByType(type_right, playerTagsRight));
                GUI.DrawTexture(killIconPos, killIcon);
            }
        }
        else
        {
            if (suicide)
            {
                // The tag is moved to start at the screen center, and the overlay is shifted half
                // a tag width left of the centered kill icon position.
                GUI.DrawTexture(new Rect(middle.x + middle.width * 0.5f, middle.y, middle.width, middle.height), GetTextureByType(type_suicide, playerTags));
                GUI.DrawTexture(new Rect(killIconPos.x - middle.width * 0.5f, killIconPos.y, killIconPos.width, killIconPos.height), suicideOverlay);
            }
            else
            {
                GUI.DrawTexture(left, GetTextureByType(type_left, playerTags));
                GUI.DrawTexture(right, GetTextureByType(type_right, playerTags));
                GUI.DrawTexture(killIconPos, killIcon);
            }
        }

    }
	// Update is called once per frame
	void Update () {
        // Once the display time passes, alpha falls linearly from 1 to 0 over one second; with
        // died_message_time 3, elapsed 3.5 gives alpha 0.5, and after 4 seconds the entry is
        // removed and destroyed.
        msg_elapsed+=Time.deltaTime;
        if(msg_elapsed > Globals.died_message_time)
        {
            alpha = Globals.died_message_time + 1 - msg_elapsed;
            if (msg_elapsed > Globals.died_message_time + 1)
            {
                Globals.kill_msg_active.Remove(this.gameObject);
                Destroy(this.gameObject);
            }
        }
	}
}
