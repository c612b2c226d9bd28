using UnityEngine;

/// <summary>
/// Itemのid。
/// GameManagerを見ればわかると思うけど、
/// サイコロ2倍 10
/// サイコロ半分 10
/// シャッフル   10
/// ゴミの匂い   1
/// 戦闘        0
/// 。
/// </summary>
public enum ITEMID
{                // 本来はItem.csで設定
    /// <summary>
    /// The numbers in the comments are the item values listed in the summary above.
    /// </summary>
    DICE_2,      // 10
    DICE_HALF,   // 10
    EXCHANGE,    // 10
    DUST,        //  1
    BATTLE       //  0
}
