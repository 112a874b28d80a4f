/// <summary>
/// Store entry data; CreateEquipData buys num copies of propId through gameData.BuyProp.
/// </summary>
public class StoreData
{
   public string propId;

   public int num;

   public string otherDes;


   public bool hasNum;

   public  void CreateEquipData()
   {
        FacadeMgr.gameData.BuyProp(propId, num);
   }
}
