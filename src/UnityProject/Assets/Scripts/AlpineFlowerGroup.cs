/*
 * Spawns a random cluster of flower sprites around this object, taking every flower from one of
 * two sprite sets. The set is picked once per object, and its index can be read back as a string
 * or supplied before Start.
 */
using UnityEngine;

public class AlpineFlowerGroup : MonoBehaviour {

    public Sprite[] flowerGroupA;
    public Sprite[] flowerGroupB;

    public Transform flowerPrefab;

    public int amount;

    public float width = 0.3f;

    private int state = -1;

    void Start () {
        // -1 means setState was not called before Start, so a set is picked at random with even
        // odds. A state set earlier is kept.
        if( state == -1)
            state = Random.value > 0.5f ? 0 : 1;

        spawnFlowers(state == 0 ? flowerGroupA : flowerGroupB);
    }

    public void spawnFlowers(Sprite[] group){
        for(int i = 0; i < amount; i++){
            Transform flower = Instantiate(flowerPrefab, transform.position, Quaternion.identity) as Transform;
            flower.SetParent(transform);

            // group must hold at least one sprite, because Random.Range(0, 0) returns 0. The
            // sprite is also written into the season object's first slot so it matches the
            // renderer.
            Sprite newFlower = group[Random.Range(0, group.Length)];
            flower.GetComponent<SpriteRenderer>().sprite = newFlower;
            flower.GetComponent<BasicSeasonObject>().sprites[0] = newFlower;

            Vector2 offset = Random.insideUnitCircle * width;
            flower.localPosition = new Vector3(offset.x, offset.y);
        } 
    }

    public string getAttributes(){
        return "" + state + "";
    }

    public void setState(int state) {
        this.state = state;
    }
}
