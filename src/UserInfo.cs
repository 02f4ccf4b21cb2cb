/*
 * Holds a player's name, VIP level, coins, gold and energy; the constructor fills fixed starting
 * values and logs them.
 */
using UnityEngine;

public class UserInfo
{
public string name;
public int VIPLeve;
public int Coin;
public int Gold;
public int Energy;
public UserInfo()
{
Debug.LogError("Init UserInfo");
Init1();
}

void Init1()
{
name = "Ehllo";
VIPLeve = 1;
Coin = 100;
Gold = 100;
Energy = 100;
Debug.LogError(name);
}
			
public void Reset()
{

}
}
