/*
 * Lights up one segment of the score slider when a 2D trigger is entered. Start loads five
 * explosion prefabs from Resources and finds the glow bar named by glowBarName and the
 * AllGlow-tagged object. On any trigger entry it shows the segment and the glow bar's first child,
 * restarts AllGlow and plays a sound. It then spawns the explosion that matches glowBarName.
 */
using UnityEngine;

public class SliderEffectSpawn : MonoBehaviour
{
    public GameObject showPartOfSlider;
    public string glowBarName;
    GameObject glowBar;
    GameObject sliderPartEffect,sliderPartEffect1,sliderPartEffect2,sliderPartEffect3,sliderPartEffect4;
    GameObject allGlow;
    private void Start()
    {
        sliderPartEffect = Resources.Load("prefabs/ExplosionForSlider") as GameObject;
        sliderPartEffect1 = Resources.Load("prefabs/ExplosionForSlider1") as GameObject;
        sliderPartEffect2 = Resources.Load("prefabs/ExplosionForSlider2") as GameObject;
        sliderPartEffect3 = Resources.Load("prefabs/ExplosionForSlider3") as GameObject;
        sliderPartEffect4 = Resources.Load("prefabs/ExplosionForSlider4") as GameObject;

        // GameObject.Find sees only active objects; when none matches, glowBar stays null and the
        // trigger handler throws on it.
        glowBar = GameObject.Find(glowBarName);
        allGlow = GameObject.FindGameObjectWithTag("AllGlow");
    }
  
    private void OnTriggerEnter2D(Collider2D other)
    {
        showPartOfSlider.SetActive(true);
        glowBar.transform.GetChild(0).gameObject.SetActive(true);
        // Turning AllGlow off and on again makes Unity send OnDisable and then OnEnable to it and
        // its children.
        allGlow.SetActive(false);
        allGlow.SetActive(true);
        AudioManager.instance.Play("SliderBarSound");
        switch (glowBarName)
        {
            case "Glow":

                Instantiate(sliderPartEffect, showPartOfSlider.transform.position, Quaternion.identity);

                break;
            case "Glow (1)":
                Instantiate(sliderPartEffect1, showPartOfSlider.transform.position, Quaternion.identity);
                break;
            case "Glow (2)":
                Instantiate(sliderPartEffect2, showPartOfSlider.transform.position, Quaternion.identity);
                break;
            case "Glow (3)":
                Instantiate(sliderPartEffect3, showPartOfSlider.transform.position, Quaternion.identity);
                break;
            case "Glow (4)":
                // The last segment spawns at AllGlow's parent instead of at the segment; a
                // glowBarName outside these five spawns nothing.
                Instantiate(sliderPartEffect4, allGlow.transform.parent.position, Quaternion.identity);
                break;
        }
       

    }
}
