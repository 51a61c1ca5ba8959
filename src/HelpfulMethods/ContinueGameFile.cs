/*
 * Fills one save-slot entry from a SaveContainer, showing its screenshot, play time and camp icon;
 * a null save hides all three and disables the Button, so the slot cannot be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueGameFile : MonoBehaviour {

    public Image ivImage;
    public Text tvPlayTime;
    public Image ivBiome;

    public Sprite[] campSprites;

    public void setUp(SaveContainer save, bool useScreenShotCache) {

        this.GetComponent<Button>().enabled = save != null;
        if (save != null) {
            this.tvPlayTime.enabled = true;
            this.ivImage.enabled = false;
            save.loadScreenShotInto(this.ivImage);
            this.tvPlayTime.text = save.getPlayTime();
            this.ivBiome.enabled = true;
            // campOn indexes campSprites directly, so the array needs an entry for every camp
            // value a save can hold.
            this.ivBiome.sprite = this.campSprites[save.campOn];
        } else {
            this.ivImage.enabled = false;
            this.tvPlayTime.enabled = false;
            this.ivBiome.enabled = false;
        }
    }

    public void makeNotButton() {
        this.GetComponent<Button>().enabled = false;
    }
}
