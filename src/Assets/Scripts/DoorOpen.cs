/*
 * Animates a door sprite through the doors frames as the player comes within or leaves proximity.
 * Update starts the matching coroutine by name and stops the opposite one. Each coroutine sets
 * doorOpen first, so the trigger fires only once per crossing. Each coroutine also steps from
 * currentIndex, so reversing in mid-swing continues from the frame currently shown.
 */
using UnityEngine;
using System.Collections;

public class DoorOpen : MonoBehaviour
{

    public bool doorOpen;
    public Transform player;
    public float proximity = 3f;
    public SpriteRenderer renderer;
    public Sprite[] doors;
    public float frameRate = .1f;
    int currentIndex = 0;

    void Start()
    {
        renderer.sprite = doors[currentIndex];
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, player.transform.position);

        if (doorOpen && distance > proximity)
        {
            // Stopping by string only works because the coroutines are started by string too.
            StopCoroutine("openDoor");
            StartCoroutine("closeDoor");
        }
        if (!doorOpen && distance < proximity)
        {
            StopCoroutine("closeDoor");
            StartCoroutine("openDoor");
        }
    }

    IEnumerator openDoor()
    {
        doorOpen = true;
        // Frames advance one per frameRate seconds; currentIndex is updated before each wait, so
        // an interrupted run leaves it on the visible frame.
        for (int i = currentIndex; i < doors.Length; ++i)
        {
            renderer.sprite = doors[i];
            currentIndex = i;
            yield return new WaitForSeconds(frameRate);
        }
    }

    IEnumerator closeDoor()
    {
        doorOpen = false;

        for (int i = currentIndex; i >= 0; --i)
        {
            renderer.sprite = doors[i];
            currentIndex = i;
            yield return new WaitForSeconds(frameRate);
        }
    }
}
