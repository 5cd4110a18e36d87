using System;

/// <summary>
/// Saved game record, kept as JSON under the "GameData" key. Times are in seconds.
/// </summary>
[Serializable]
public class GameData
{
    public int CoinCollected;
    public int CoinTotal;
    public int BestCoinTotal;

    public int FruitCollected;
    public int FruitTotal;
    public int ChocolateCount;
    public int StrawberryCount;
    public int BananaCount;

    public float DistanceLast;
    public float DistanceHighScore;
    public float DistanceTotal;

    public float LastPlayedTime;
    public float BestPlayedTime;
    public float TotalPlayedTime;
}
