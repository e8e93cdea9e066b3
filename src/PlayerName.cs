/// <summary>
/// The nine fighters; Scene builds one prefab for each name.
/// </summary>
public enum PlayerName
{
    卡牌,
    巨脚,
    花露水,
    高坚果,
    矿工,
    激光鱼,
    七枷社,
    八神,
    火神
}
