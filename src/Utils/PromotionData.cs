/*
 * Holds a static table of promotion items. Each item is built by passing a setup delegate to
 * PromotionItem.ItemWithAction, which assigns the id, text keys, priority, timing and button
 * fields. Each canShow is a lambda, so it reads GameManager and player data when it is invoked,
 * not when the table is built. The entries are listed in ascending id order, from 99 to 105.
 */
using System.Collections.Generic;

namespace Utils
{
    public class PromotionData
    {
        public static PromotionItem[] PromotionItems = {
            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                i.id = 99;
                i.minShowDelay = 0;
                i.textKeys = new [] {
                    "leagues_have_arrived",
                };
                i.canShow = () => SingletonBase<GameManager>.Instance.PlayerData.showLeagueOnBoarding;
                // This item shows while the player-data flag is set. It cannot be dismissed and
                // shares the highest priority in the table, 10000, with ids 100 and 101.
                i.dismissable = false;
                i.priority = 10000;
            }),

            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                var campaignName_videoId = "promotionitem-0";
                i.id = 100;
                i.textKeys = new [] {
                    "check_out_whats_new",
                };
                i.btn1TextKey = "click_to_watch";
                i.priority = 10000;
                i.canShow = () => SingletonBase<GameManager>.Instance.ShouldShowYoutubeVideo();
                
            }),
            
            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                i.id = 101;
                i.minShowDelay = 0;
                i.textKeys = new string[] {
                    "next_challenge_is_open",
                };
                i.canShow = () => SingletonBase<GameManager>.Instance.ShouldShowSeasonNotification();
                i.dismissable = false;
                i.priority = 10000;
            }),
            
            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                i.id = 102;
                i.textKeys = new [] {
                    "like_us_on_facebook",
                };
                i.priority = 85;
                i.minShowDelay = 2;
                i.minTimeBetweenShows = 1800f;

                // canShow always returns true, so the priority and timing fields set above are the
                // only limits this entry gives.
                i.canShow = () => {
                  return true;
                };
                
            }),
            
            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                i.id = 103;
                i.minTimeBetweenShows = 0f;
                i.textKeys = new [] {
                    "spend_coins_to_win_new_content"
                };
                i.priority = 90;
                i.minTimeBetweenShows = 60f;
                
                i.btn1TextKey = string.Empty;
                // The button sends the menu screen passed in to the Casino screen.
                i.btn1Delegate = delegate(IMenuScreen menu)
                {
                    menu.TransitionToNextScreen(Menus.Casino);
                };
                
                i.canShow = () => {
                    var gm = SingletonBase<GameManager>.Instance;
                    int unlockedItems = gm.PlayerData.openCarIds.Count + gm.PlayerData.openLevelIds.Count;
                    // No car counts that are not from the slot machine are subtracted; the notice
                    // shows while the player holds at least 300 coins and the locked slot machine
                    // cars and levels outnumber opened cars plus opened levels.
                    int totalItems = gm.GetLockedItems(ItemType.Car, UnlockedBy.SlotMachine).Count + 
                        gm.GetLockedItems(ItemType.Level, UnlockedBy.SlotMachine).Count;
                    
                    // For example, 350 coins with 4 opened cars and 3 opened levels, against 5
                    // locked cars and 4 locked levels, gives 7 < 9, so the item shows. With 299
                    // coins it does not show.
                    if (gm.PlayerData.coins >= 300 && unlockedItems < totalItems)
                    {
                        return true;
                    }
                    return false;
                };
                
            }),

            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                i.id = 104;
                i.textKeys = new [] {
                    "upgrade_vehicles_help_text",
                };
                i.priority = 95;
                i.minShowDelay = 0;
                
                i.canShow = () => {
                    var gm = SingletonBase<GameManager>.Instance;
                    int sum = 0;
                    // Adds up the upgrade points of every character. Points of 8 and 8 give 16 and
                    // show the item, while 5, 5 and 5 give 15 and do not. With no entries the sum
                    // is 0.
                    foreach (var v in gm.PlayerData.characterUpgradePoints.Values)
                    {
                        sum += v;
                    }
                    return sum > 15;
                };
                
            }),

            PromotionItem.ItemWithAction(delegate (PromotionItem i) { 
                var campaignName_videoId = "promotionitem-5";
                i.id = 105;
                i.textKeys = new [] {
                    "play_drive_ahead_and_smash_some_helmets",
                };
                i.minIndex = 3;
                i.minShowDelay = 6;
                i.btn1TextKey = "check_out";
                i.priority = 100;
                
                i.canShow = () => SingletonBase<GameManager>.Instance.ShouldShowCampaign("DriveAhead");
                
                // onShow sends an analytics event naming the same campaign that canShow checks.
                i.onShow = () => {
                    AnalyticsController.Event("Crosspromo", new [] { "DriveAhead" },
                        new Dictionary<string, string> { { "MainMenuBobbleHead", "Shown" } });
                };
                
            })
        };
    }
}
