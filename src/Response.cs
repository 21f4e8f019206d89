/*
 * Serializable classes mirroring a nested leaderboard payload: response, then dreamlo, then
 * leaderboard, then an array of entries with name, score and date.
 */
using System;
using UnityEngine;

[Serializable]
public class Response
{
    public Dreamlo dreamlo;
}

[Serializable]
public class Dreamlo
{
    public Leaderboard leaderboard;
}

[Serializable]
public class Leaderboard
{
    public Entry[] entry;
}

[Serializable]
public class Entry
{
    public string name;
    public int score;
    public string date;
}
