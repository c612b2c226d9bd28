using UnityEngine;

/// <summary>
/// Environmental music id.
/// </summary>
public enum BGMID
{
    /// <summary>
    /// Indicates which background music track to play.
    /// </summary>
    NORMAL = 0, // 通常
    QUIZ,       // クイズ中
    BATTLE,     // バトル
    TITLE,      // タイトル
    ENDING,     // エンディング
    NONE,       // 無し
}
