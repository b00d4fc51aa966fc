/*
 * Keeps the player's progress, meaning the total attempts and the cleared stage numbers, in a
 * UserProperty. That object is binary-serialized, Base64-encoded and stored under one PlayerPrefs
 * key. Initialize loads it, or creates and saves an empty one if the key is absent. ClearStage
 * records a first-time clear, saves at once, and reports the score and any threshold achievements
 * to GameServiceManager. IncreaseAttempts changes only memory, so the count is stored by the next
 * save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Library.Unity;
using PelbeLor.Library;

[Serializable]
public class UserProperty
{
 public int totalAttempts;

 public List<int> clearList = new List<int>();
}

public class UserManager : TMonoSingleton<UserManager> {
 
 public int TotalAttempts
 {
  get {
   return m_userProperty.totalAttempts;
  }
 }

 private UserProperty m_userProperty;
 
 private const string m_kUserString = "UserProperty";
 
 public override void Initialize ()
 {
  loadProperty(); 
 }
 
 private void initProperty()
 {
  m_userProperty = new UserProperty();
  
  saveProperty();
 }
 
 public bool SaveProperty(bool isForce)
 {
  return saveProperty(isForce);
 }
 
 
 private bool saveProperty(bool isForce = false)
 {
  bool res = save(m_userProperty, m_kUserString);
  if(false == res)
  {
   return false;
  }
  
  return true;
 }
 
 private bool save(UserProperty property, string key)
 {
  // PlayerPrefs stores strings, so the serialized bytes are Base64-encoded before storage and
  // decoded in loadProperty.
  var bin = BinaryUtil<UserProperty>.Serialize(property);
  
  PlayerPrefs.SetString(key, Utility.BytesToBase64String(bin));
  
  PlayerPrefs.Save();
  
  return true;
 }
 
 private bool loadProperty()
 {
  if(PlayerPrefs.HasKey(m_kUserString))
  {
   m_userProperty = BinaryUtil<UserProperty>.Deserialize( Utility.Base64StringToBytes(PlayerPrefs.GetString(m_kUserString)));
  }
  else
  {
   initProperty();
  }
  
  return true;
 }
 
 public bool IsClearStage(int stage)
 {
  // Find returns 0 when no element matches, so stage 0 is always reported as not cleared.
  return 0 != m_userProperty.clearList.Find((int x) => {
   return x == stage;
  });
 }
 
 public void ClearStage(int stage)
 {
  // 이전 클리어 여부
  if(false == IsClearStage(stage))
  {
   // The duplicate check above keeps each stage in the list at most once, so a repeated clear
   // neither saves nor reports again.
   m_userProperty.clearList.Add(stage);
   
   saveProperty();

   GameServiceManager.Instance.SubmitScore("toplevels", stage);

   if(stage == LogicConstants.kMaxStage)
   {
    GameServiceManager.Instance.SubmitScore("totalattempts", m_userProperty.totalAttempts);
   }

   // The thresholds are cumulative: clearing stage 30 for the first time increments both clear10
   // and clear25 by 100.
   if(stage >= 10)
   {
    GameServiceManager.Instance.IncrementAchievement("clear10", 100);
   }
    
   if(stage >= 25)
   {
    GameServiceManager.Instance.IncrementAchievement("clear25", 100);
   }
    
   if(stage >= 50)
   {
    GameServiceManager.Instance.IncrementAchievement("clear50", 100);
   }

   if(stage >= 75)
   {
    GameServiceManager.Instance.IncrementAchievement("clear75", 100);
   }
    
   if(stage >= 100) 
   {
    GameServiceManager.Instance.IncrementAchievement("clear100", 100);
   }
  }
 }
 
 public int LastClearStage()
 {
  // This returns the count of distinct cleared stages, which is not the highest one: clears of 1,
  // 2 and 5 give 3.
  return m_userProperty.clearList.Count;
 }

 public void IncreaseAttempts()
 {
  // The new count is not saved here; it is stored by the next saveProperty call.
  m_userProperty.totalAttempts ++;
 }
}
