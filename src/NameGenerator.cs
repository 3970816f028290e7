using UnityEngine;

public static class NameGenerator
{
    private static readonly string[] Names = { "Nugget", "Pecker", "Feathers", "Clucky", "Drumstick", "Yolko", "Henrietta", "Rooster", "Chick", "Wingman", "Poppy", "Omelette" };

    public static string Generate()
    {
        return Names[Random.Range(0, Names.Length)];
    }
}
