using UnityEngine;

/// <summary>
/// Seid.
/// </summary>
public enum SEID
{
    /// <summary>
    /// NONE means no sound effect is selected.
    /// </summary>
    OK,     // okっぽい効果音
    CANCEL, // cancelっぽい効果音
    MAKE_IT,// 正解だったっぽい効果音
    MISS,   // 不正解だったっぽい効果音
    TEXT,   // テキスト音っぽい効果音(長さは13秒 ※普通の文は大体5秒くらい)
    BOUND,  // ぽよよんぽよよんっぽい効果音(バネ使った時とか)
    NONE
}
