using UnityEngine;

[System.Serializable]
public class Chicken
{
    public int charID;
    public string charName;
    public int price;
    public bool available = true;
    public Sprite sprite;
    public GameObject chikenPrefab;
}
