using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chicken catalogue; each chicken's charID is its index in availableChikens.
/// </summary>
public class PlayerInformation : ScriptableObject
{
    [System.Serializable]
    public class CharacterClass
    {
        public List<Chicken> availableChikens = new List<Chicken>();
    }

    public CharacterClass characterClass = new CharacterClass();
}
