/*
 * Runs one round of the word board, from loading a level to moving on after it is finished.
 * StartGame reads the pack and level from PlayerSettings (pack -1 is the daily level), restores
 * saved progress through LoadGameState and registers itself as the board's listener. Each traced
 * word comes back through OnWordSelected, which uses CheckSelectedWord to sort it into a level
 * word, an extra dictionary word, a repeat or a miss, then saves found words and hint positions
 * with SaveGameState. Once every level word is guessed, OnLevelComplete advances and persists the
 * pack and level counters, reports score and achievements, and then either restarts through
 * HideGameViews and ShowGameViews or goes to pack selection. Play time accumulates in Update only
 * for a scoring, non-daily level and is flushed on disable or completion.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Fillword.Utils;
using Fillwords.Controllers.Dialogs;
using Fillwords.Controllers.SelectedWord;
using Fillwords.Models;
using Fillwords.Models.Board;
using Fillwords.Models.Server;
using Fillwords.Utils;
using Fillwords.Utils.Localization;
using Fillwords.Utils.Share;
using Fillwords.Views;
using Fillwords.Views.Game.Quest;
using Fillwords.Views.Hints;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Fillwords.Controllers
{
    /// <summary>
    /// Implements ICharactersBoardListener so that, once StartGame assigns it to the board
    /// controller, every finished selection is reported to OnWordSelected.
    /// </summary>
    public class GameController : Singleton<GameController>, ICharactersBoardListener
    {
        public CharactersBoardController charactersBoardController;
        public WordsListController wordsListController;
        public GameProgressController gameProgressController;
        public CanvasGroup headerView;
        public CanvasGroup boardView;

        public Text statisticText;

        public HintButtonView hintButtonView;
        public BonusHintsButtonView bonusHintsButtonView;
        public TutorialCursorView hintTutorialCursorView;

        public QuestProgressView questProgressView;

        public CanvasGroup RewardedHintCanvasGroup;
        
        /// <summary>
        /// Path colours, one per found word, cycled with _currentWordColorId modulo the array
        /// length, so the array must not be empty.
        /// </summary>
        public Color[] wordColors;

        /// <summary>
        /// -1 means the daily level; values from 0 upward index PacksInfo.packLevelsCount and also
        /// select the saved board slot.
        /// </summary>
        private int _packId;
        private int _levelId;
        /// <summary>
        /// True for the daily level, or when this level is the furthest unlocked one; it gates time
        /// tracking, level analytics and quest energy.
        /// </summary>
        private bool _isScoringLevel;

        private LevelInfo _levelInfo;

        /// <summary>
        /// Seconds accumulated in Update; the int cast truncates when it is added to
        /// PlayerSettings, so 12.8 s adds 12.
        /// </summary>
        private float _playingLevelTime;

        /// <summary>
        /// StartGame does not reset this index, so the colour sequence carries on from one level to
        /// the next.
        /// </summary>
        private int _currentWordColorId;
        /// <summary>
        /// Lower-cased last wrong word. _lastTriedWordCount counts consecutive tries of that same
        /// word, and _triesWordCount counts wrong tries of any word toward the hint tutorial
        /// cursor.
        /// </summary>
        private string _lastTriedWord = string.Empty;
        private int _lastTriedWordCount;
        private int _triesWordCount;
        /// <summary>
        /// Lower-cased level words and extra words found in this round; it is saved and restored so
        /// that tracing them again yields AlreadyFound.
        /// </summary>
        private List<string> _alreadyFoundWords;
        /// <summary>
        /// Set as soon as the last word is guessed, before the delayed OnLevelComplete runs; it
        /// blocks OnMainMenuClick and any late statistic text.
        /// </summary>
        private bool _levelComplete;

        /// <summary>
        /// The list is created once here because StartGame clears it and LoadGameState appends to
        /// it.
        /// </summary>
        private void Awake()
        {
            _alreadyFoundWords = new List<string>();
        }

        /// <summary>
        /// A negative aim amount means no bonus-hint target has been set yet, so a first, smaller
        /// target is generated.
        /// </summary>
        private void Start()
        {
            if (PlayerSettings.Instance.BonusHintsAimWordsAmount < 0)
            {
                GenerateBonusHints(true);
            }
        }

        /// <summary>
        /// Restores full opacity and activation, since HideGameViews leaves both views faded to
        /// zero and inactive.
        /// </summary>
        private void OnEnable()
        {
            headerView.alpha = 1.0f;
            boardView.alpha = 1.0f;
            headerView.gameObject.SetActive(true);
            boardView.gameObject.SetActive(true);

            statisticText.text = string.Empty;

            hintTutorialCursorView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Flushes partial play time when leaving mid-level and zeroes the local counter so that
        /// OnLevelComplete does not add it a second time.
        /// </summary>
        private void OnDisable()
        {
            if (_isScoringLevel && _packId >= 0)
            {
                PlayerSettings.Instance.PlayingLevelTime += (int) _playingLevelTime;
                _playingLevelTime = 0;
            }
        }

        private void Update()
        {
            if (_isScoringLevel && _packId >= 0)
            {
                _playingLevelTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Called after the last word is guessed, or straight from StartGame when a restored board
        /// is already complete. The daily branch returns early; other levels advance the counters,
        /// report score and then restart or leave.
        /// </summary>
        public void OnLevelComplete()
        {
            _levelComplete = true;
            statisticText.text = string.Empty;

            // Resets this level's rewarded-hint counter so that replaying it allows the full quota
            // again.
            PlayerSettings.Instance.SetRewardedHintsUsed(_levelInfo.FullLevelId, 0);

            // The completion sound is scheduled 0.1 s later through a DOTween sequence callback.
            DOTween.Sequence().InsertCallback(0.1f, () => { Singleton<SoundController>.Instance.PlayLevelCompleteSound(); });
            hintTutorialCursorView.gameObject.SetActive(false);

            // The saved board is keyed by pack alone, so clearing it stops the next level of the
            // pack from restoring this level's found words.
            PlayerSettings.Instance.SetBoardState(_packId, string.Empty);

            if (_isScoringLevel && _packId >= 0)
            {
                // Adds the local seconds to the stored total, reports the total against this
                // level's score, then zeroes both so nothing is counted twice.
                PlayerSettings.Instance.PlayingLevelTime += (int) _playingLevelTime;

                Singleton<Analytics>.Instance.TrackPlayingLevelTime(
                    Singleton<PacksInfo>.Instance.LevelInfoToScore(new IntVector2(_packId, _levelId)),
                    PlayerSettings.Instance.PlayingLevelTime);

                PlayerSettings.Instance.PlayingLevelTime = 0;
                _playingLevelTime = 0;

                // The false flag marks completion and pairs with the true call StartGame makes
                // when the level starts.
                Singleton<Analytics>.Instance.TrackLevelProgress(false, _packId, _levelId);
            }

            // The daily level grants bonus hints and moves to the next daily level, wrapping
            // modulo dailyLevelsCount; with 30 daily levels, finishing 29 leads to 0. It returns
            // before any pack progression or score reporting.
            if (_packId == -1)
            {
                PlayerSettings.Instance.HintsAmount += Consts.DailyLevelHintsBonus;
                PurchasesController.UpdateAllHintsAmountText();
                Singleton<DialogsManager>.Instance.ShowReceiveHintsDialog(Consts.DailyLevelHintsBonus, () =>
                {
                    // The views are hidden and the main menu shown only after the player closes
                    // the hints dialog.
                    HideGameViews(() => { Singleton<RouterController>.Instance.ShowMainMenuView(); });
                });

                _levelId = (_levelId + 1) % Singleton<PacksInfo>.Instance.dailyLevelsCount;
                PlayerSettings.Instance.SetUnlockedLevelId(_packId, _levelId);
                PlayerSettings.Instance.SetLastActiveLevelId(_packId, _levelId);
                PlayerSettings.Instance.LastDailyLevelCompleteDate = DateTime.Now;
                Notifications.Instance.UpdateDailyLevelNotification();

                Singleton<Analytics>.Instance.TrackEvent("complete_daily_level");
                Singleton<Analytics>.Instance.TrackHintsAmountChanges(true, Consts.DailyLevelHintsBonus, "reward",
                    "daily_level");

                return;
            }

            // Captured before the unlock values change, so a SetScoreRequest is sent only when the
            // new progress actually raises the score.
            int prevScore = PlayerSettings.Instance.CurrentScore();

            bool isPackComplete = false;
            bool isGameComplete = false;
            // Example: finishing level 19 of pack 2, when packLevelsCount[2] is 20, gives _levelId
            // 20. That completes the pack, records 20 as its unlocked level and moves on to pack
            // 3.
            _levelId++;
            if (_levelId >= Singleton<PacksInfo>.Instance.packLevelsCount[_packId])
            {
                isPackComplete = true;

                PlayerSettings.Instance.SetLastActiveLevelId(_packId, 0);
                PlayerSettings.Instance.SetUnlockedLevelId(_packId, _levelId);

                _packId++;
                // After the last pack the pack id wraps to 0 and the whole game counts as
                // complete.
                if (_packId >= Singleton<PacksInfo>.Instance.PacksCount)
                {
                    isGameComplete = true;
                    _packId = 0;
                }

                // If the next pack is the furthest unlocked one, play resumes at its unlocked
                // level; otherwise it starts at level 0 with that pack's saved board wiped.
                if (_packId == PlayerSettings.Instance.UnlockedPackId)
                {
                    _levelId = PlayerSettings.Instance.UnlockedLevelId(_packId);
                }
                else
                {
                    _levelId = 0;
                    PlayerSettings.Instance.SetBoardState(_packId, string.Empty);
                }
            }

            PlayerSettings.Instance.LastActivePackId = _packId;
            PlayerSettings.Instance.SetLastActiveLevelId(_packId, _levelId);
            // Math.Max stops the unlock values from moving backwards when an earlier level is
            // replayed.
            PlayerSettings.Instance.UnlockedPackId =
                Math.Max(PlayerSettings.Instance.UnlockedPackId, _packId);
            PlayerSettings.Instance.SetUnlockedLevelId(_packId,
                Math.Max(PlayerSettings.Instance.UnlockedLevelId(_packId), _levelId));

            if (PlayerSettings.Instance.CurrentScore() > prevScore)
            {
                Singleton<ServerRequestManager>.Instance.SendRequest(new SetScoreRequest());
            }

            // The score reported is that of the new current pack and level, not the one just
            // finished.
            Social.ReportScore(
                Singleton<PacksInfo>.Instance.LevelInfoToScore(new IntVector2(_packId, _levelId)),
                "YOUR_LEADERBOARD_ID",
                result => { });
            
            // On each completion with _packId above 0, the achievement of the previous pack is
            // reported as 100. After the wrap to 0, the game-complete branch reports the last pack
            // instead.
            if (_packId > 0)
            {
                Social.ReportProgress(GPGSIds.Achievements[_packId - 1], 100, result => { });
            }

            // The game-complete branch clears _levelComplete so that OnMainMenuClick, which
            // returns early while the flag is set, carries out the navigation.
            if (isGameComplete)
            {
                // The last pack is done: there is no next level to move to, so the player goes to
                // the pack selection, which OnMainMenuClick allows only once the round is over.
                _levelComplete = false;
                OnMainMenuClick();
                Social.ReportProgress(GPGSIds.Achievements[Singleton<PacksInfo>.Instance.PacksCount - 1], 100, result => { });
            }
            else
            {
                // The views fade out, the progress animation plays, and ShowGameViews then starts
                // the next level through StartGame.
                HideGameViews(() =>
                {
                    gameProgressController.PlayLevelCompleteAnimation(isPackComplete, ShowGameViews);
                });
            }
        }

        /// <summary>
        /// Loads the current level and resets the per-round state. It must run before any word
        /// selection, because _levelInfo and the board listener are set here.
        /// </summary>
        public void StartGame(bool dailyLevel = false, bool continueGame = false)
        {
            _levelComplete = false;
            _alreadyFoundWords.Clear();

            Singleton<SoundController>.Instance.PlayStartLevelSound();
            Singleton<AdsController>.Instance.ShowBannerAd();

            RewardedHintCanvasGroup.gameObject.SetActive(false);
            hintTutorialCursorView.gameObject.SetActive(false);

            // For the daily level, LastActiveLevelId is read with pack -1, which keeps the daily
            // position that OnLevelComplete stores.
            _packId = dailyLevel ? -1 : PlayerSettings.Instance.LastActivePackId;
            _levelId = PlayerSettings.Instance.LastActiveLevelId(_packId);
            // && binds tighter than ||, so the daily level always scores, and any other level
            // scores only when both its pack and level equal the furthest unlocked ones.
            _isScoringLevel = dailyLevel || PlayerSettings.Instance.UnlockedPackId == _packId &&
                              PlayerSettings.Instance.UnlockedLevelId(PlayerSettings.Instance.UnlockedPackId) == _levelId;

            _levelInfo = new LevelInfo(_packId, _levelId);

            charactersBoardController.Setup(_levelInfo.Characters, () => { });
            charactersBoardController.CharactersBoardListener = this;
            charactersBoardController.pathDrawer.color = wordColors[_currentWordColorId];
            // LoadGameState refills _alreadyFoundWords, cleared above, and returns the words with
            // guessed and hint flags before the list view is built from them.
            wordsListController.Setup(LoadGameState(_levelInfo.Words));

            hintButtonView.UpdateState();

            statisticText.text = string.Empty;

            if (!dailyLevel)
            {
                // Asks the server for a count tied to score + 1. The reply is ignored once the
                // level is complete because OnLevelComplete has already cleared the text.
                Singleton<ServerRequestManager>.Instance.SendRequest(new ScoreCountRequest(
                    Singleton<PacksInfo>.Instance.LevelInfoToScore(new IntVector2(_packId, _levelId)) + 1,
                    count =>
                    {
                        if (!_levelComplete)
                        {
                            // Counts below 10 use a plain ToString because the "0,0" format pads 5
                            // to "05"; 12345 becomes "12,345".
                            statisticText.text = string.Format(LocalizedStringHelper.Instance.LocalizedString("Game.Statistic"), count < 10 ? count.ToString() : count.ToString("0,0", CultureInfo.InvariantCulture));
                        }
                    }, () =>
                    {
                        statisticText.text = string.Empty;
                    }));
            }

            // The first two levels of pack 0 show an intro dialog first, and the board tutorial
            // follows only if LevelInfo marks the level as a tutorial. Any other tutorial level
            // shows the board tutorial at once.
            if (_packId == 0 && _levelId == 0)
            {
                Singleton<DialogsManager>.Instance.ShowTutorialInfoDialog(LocalizedStringHelper.Instance.LocalizedString("Tutorial.Game.OneWord"), LocalizedStringHelper.Instance.LocalizedString("Tutorial.Play"), () =>
                {
                    if (_levelInfo.IsTutorialLevel)
                    {
                        charactersBoardController.ShowTutorial(wordsListController.GetFirstUnguessedWord());
                    }
                });
            }
            else if (_packId == 0 && _levelId == 1)
            {
                Singleton<DialogsManager>.Instance.ShowTutorialInfoDialog(LocalizedStringHelper.Instance.LocalizedString("Tutorial.Game.TwoWord"), LocalizedStringHelper.Instance.LocalizedString("Tutorial.Play"), () =>
                {
                    if (_levelInfo.IsTutorialLevel)
                    {
                        charactersBoardController.ShowTutorial(wordsListController.GetFirstUnguessedWord());
                    }
                });
            }
            else if (_levelInfo.IsTutorialLevel)
            {
                charactersBoardController.ShowTutorial(wordsListController.GetFirstUnguessedWord());
            }

            // The rate dialog can appear from pack 2 on, or in packs 0 and 1 once the level index
            // reaches the minimum count; IsDialogAvailable has the final say.
            if (_packId > 1 || _levelId >= Consts.RateAppDialogMinPassedLevelsCount)
            {
                if (RateAppDialogController.IsDialogAvailable())
                {
                    Singleton<DialogsManager>.Instance.ShowRateAppDialog();
                }
            }

            if (_isScoringLevel && _packId >= 0)
            {
                Singleton<Analytics>.Instance.TrackLevelProgress(true, _packId, _levelId);
            }

            // A restored board can already hold every word, in which case the level completes
            // straight away.
            if (wordsListController.IsAllWordsGuessed())
            {
                Singleton<AdsController>.Instance.HideBannerAd();
                OnLevelComplete();
            }

            // Re-evaluated last so the rewarded button reflects the freshly loaded level and hint
            // state.
            UpdateRewardedHintButtonState();
        }

        #region UI events

        /// <summary>
        /// Does nothing after the level is complete, so the transition animations cannot be cut
        /// short.
        /// </summary>
        public void OnMainMenuClick()
        {
            if (_levelComplete)
            {
                return;
            }

            Singleton<SoundController>.Instance.PlayClickSound();
            charactersBoardController.HideTutorial();
            Singleton<AdsController>.Instance.HideBannerAd();
            Singleton<RouterController>.Instance.ShowSelectPackView();
        }

        /// <summary>
        /// Spends one hint to reveal the next hint letter. With zero hints it instead offers the
        /// social post dialog, when IsRussianDeviceLocale is true and enough hours have passed
        /// since the last post, or opens the store otherwise.
        /// </summary>
        public void OnHintClick()
        {
            int composedScore = Singleton<PacksInfo>.Instance.LevelInfoToScore(new IntVector2(
                                    _levelInfo.PackId,
                                    _levelInfo.LevelId));

            Singleton<SoundController>.Instance.PlayClickSound();
            hintTutorialCursorView.gameObject.SetActive(false);
            // Any hint click marks the hints tutorial as seen, so the cursor in OnWordSelected
            // will not reappear.
            PlayerSettings.Instance.IsHintsTutorialShown = true;

            if (PlayerSettings.Instance.HintsAmount == 0)
            {
                if (LocalizationUtils.Instance.IsRussianDeviceLocale() && (DateTime.Now - PlayerSettings.Instance.LastSocialMessagePostDate).TotalHours > Consts.SocialPostDelayHours)
                {
                    Singleton<DialogsManager>.Instance.ShowVkPostHintBonusDialog();
                }
                else
                {
                    Singleton<PurchasesController>.Instance.OpenStore();
                }

                Singleton<Analytics>.Instance.TrackLevelEvent("click_hint_without_hints", "level", composedScore);
                return;
            }

            // A hint is charged only when ShowNextHint reports that something was revealed.
            if (wordsListController.ShowNextHint())
            {
                --PlayerSettings.Instance.HintsAmount;
                hintButtonView.UpdateState();
                SaveGameState();

                Singleton<Analytics>.Instance.TrackLevelEvent("click_hint", "level", composedScore);
                Singleton<Analytics>.Instance.TrackHintsAmountChanges(false, 1, "use_hint", "level_" + composedScore);
            }
        }

        /// <summary>
        /// The rewarded path reveals a hint without touching HintsAmount. The per-level counter
        /// goes up only inside the ad completion callback.
        /// </summary>
        public void OnRewardedHintClick()
        {
            if (!IsRewardedHintAvailable())
            {
                return;
            }

            Singleton<AdsController>.Instance.ShowRewardedVideo(AdsController.RewardedVideoPlacement.RewardedHint, () =>
            {
                wordsListController.ShowNextHint();
                SaveGameState();
                PlayerSettings.Instance.SetRewardedHintsUsed(_levelInfo.FullLevelId,
                    PlayerSettings.Instance.GetRewardedHintsUsed(_levelInfo.FullLevelId) + 1);

                UpdateRewardedHintButtonState();
            });
        }

        public void OnRewardedVideoLoaded()
        {
            UpdateRewardedHintButtonState();
        }

        /// <summary>
        /// The activeSelf checks mean the button fades only when its availability changes, so a
        /// button that is already visible does not restart its fade. Nothing happens while the
        /// controller's object is inactive in the hierarchy.
        /// </summary>
        private void UpdateRewardedHintButtonState()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (IsRewardedHintAvailable() && !RewardedHintCanvasGroup.gameObject.activeSelf)
            {
                RewardedHintCanvasGroup.alpha = 0;
                RewardedHintCanvasGroup.gameObject.SetActive(true);
                RewardedHintCanvasGroup.DOFade(1, 0.3f);
            }
            else if (!IsRewardedHintAvailable() && RewardedHintCanvasGroup.gameObject.activeSelf)
            {
                RewardedHintCanvasGroup.DOFade(0, 0.3f).OnComplete(() => { RewardedHintCanvasGroup.gameObject.SetActive(false); });
            }
        }

        /// <summary>
        /// Available only past the minimum level, with a loaded video and a hint left to show, and
        /// while this level's used count is below a cap that differs for NoAds buyers.
        /// </summary>
        private bool IsRewardedHintAvailable()
        {
            int rewardedHintsPerLevel = PlayerSettings.Instance.GetRewardedHintsUsed(_levelInfo.FullLevelId);

            return _levelInfo.FullLevelId >= Consts.RewardedHintMinAvailableLevel
                   && Singleton<AdsController>.Instance.IsRewardedVideoLoaded()
                   && wordsListController.HasAvailableHint()
                   && ((PlayerSettings.Instance.NoAds && rewardedHintsPerLevel < Consts.RewardedHintsMaxCountByLevelPurchaser)
                   || (!PlayerSettings.Instance.NoAds && rewardedHintsPerLevel < Consts.RewardedHintMaxCountByLevel));
        }

        /// <summary>
        /// Only shows the confirmation. The purchase result arrives later through
        /// OnSkipLevelBought.
        /// </summary>
        public void OnSkipLevelClick()
        {
            Singleton<SoundController>.Instance.PlayClickSound();

            Singleton<DialogsManager>.Instance.ShowRequestDialog(LocalizedStringHelper.Instance.LocalizedString("Dialog.Warning.Title"),
                                                                 LocalizedStringHelper.Instance.LocalizedString("Dialog.SkipLevel.Message"),
                                                                 LocalizedStringHelper.Instance.LocalizedString("Dialog.SkipLevel.AcceptButton"),
                                                                () =>
                                                                {
                                                                    Singleton<Analytics>.Instance.TrackEvent("skip_level_bought_start");
                                                                    Singleton<PurchasesController>.Instance.BuySkipLevel();
                                                                },
                                                                () =>
                                                                {
                                                                    Singleton<Analytics>.Instance.TrackEvent("skip_level_bought_cancel");
                                                                }
                                                               );

            Singleton<Analytics>.Instance.TrackEvent("skip_level_bought_click");
        }

        /// <summary>
        /// Applies a bought skip through ShowAllHints and saves the resulting hint state so that a
        /// restart keeps it.
        /// </summary>
        public void OnSkipLevelBought()
        {
            wordsListController.ShowAllHints();
            SaveGameState();

            int composedScore = Singleton<PacksInfo>.Instance.LevelInfoToScore(new IntVector2(
                                                                                   _levelInfo.PackId,
                                                                                   _levelInfo.LevelId));
            Singleton<Analytics>.Instance.TrackLevelEvent("skip_level_bought_complete", "level", composedScore);
        }

        /// <summary>
        /// The second format argument is the aim divided by BonusWordsForHintRate, i.e. a number of
        /// words converted into hints.
        /// </summary>
        public void OnBonusHintsInfoClick()
        {
            Singleton<SoundController>.Instance.PlayClickSound();
            Singleton<DialogsManager>.Instance.ShowInfoDialog(LocalizedStringHelper.Instance.LocalizedString("BonusHints.Info.Title"),
                                                              string.Format(LocalizedStringHelper.Instance.LocalizedString("BonusHints.Info.Message"),
                                                                  PlayerSettings.Instance.BonusHintsRemainWordsAmount,
                                                                  PlayerSettings.Instance.BonusHintsAimWordsAmount / Consts.BonusWordsForHintRate
                                                              ));
            Singleton<Analytics>.Instance.TrackEvent("click_bonus_hints_info");
        }

        /// <summary>
        /// Shuffling is allowed only while the board is interactable. The tutorial is hidden first
        /// and redrawn after the shuffle because the letter positions change.
        /// </summary>
        public void OnShuffleCharactersClick()
        {
            if (charactersBoardController.IsInteractable)
            {
                charactersBoardController.HideTutorial();
                charactersBoardController.ShuffleCharacters(() =>
                {
                    if (_levelInfo.IsTutorialLevel)
                    {
                        charactersBoardController.ShowTutorial(wordsListController.GetFirstUnguessedWord());
                    }
                });
                Singleton<SoundController>.Instance.PlayShuffleSound();
            }
            else
            {
                Singleton<SoundController>.Instance.PlayClickSound();
            }
        }

        /// <summary>
        /// Picks a random target that is the minimum plus a whole multiple of
        /// BonusWordsForHintRate. With a minimum of 30, a maximum of 60 and a rate of 10, Range(0,
        /// 4) yields 0 to 3, giving 30, 40, 50 or 60. A first generation uses a third of both
        /// bounds, so 10 or 20.
        /// </summary>
        private void GenerateBonusHints(bool firstGeneration = false)
        {
            int hintMinCount = firstGeneration ? Consts.BonusHintsMinWordsAmount / 3 : Consts.BonusHintsMinWordsAmount;
            int hintMaxCount = firstGeneration ? Consts.BonusHintsMaxWordsAmount / 3 : Consts.BonusHintsMaxWordsAmount;

            PlayerSettings.Instance.BonusHintsAimWordsAmount = hintMinCount + UnityEngine.Random.Range(0, (hintMaxCount - hintMinCount) / Consts.BonusWordsForHintRate + 1) * Consts.BonusWordsForHintRate;
            PlayerSettings.Instance.BonusHintsRemainWordsAmount = PlayerSettings.Instance.BonusHintsAimWordsAmount;
            bonusHintsButtonView.UpdateView(!firstGeneration);
        }

        public void OnAskFriendsClick()
        {
            Singleton<SoundController>.Instance.PlayClickSound();
            ShareManager.Instance.AskFriends();
            Singleton<Analytics>.Instance.TrackEvent("click_ask_friends");
        }

        #endregion

        #region UI utils

        /// <summary>
        /// Fades both views out together over 0.3 s, deactivates them, then calls onComplete, which
        /// may be null.
        /// </summary>
        private void HideGameViews(Action onComplete)
        {
            DOTween.Sequence()
                .Insert(0, headerView.DOFade(0, 0.3f))
                .Insert(0, boardView.DOFade(0, 0.3f))
                .OnComplete(() =>
                {
                    headerView.gameObject.SetActive(false);
                    boardView.gameObject.SetActive(false);

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }

        /// <summary>
        /// Reactivates the views and fades them in while StartGame loads the next level at the same
        /// time; OnEnable is not involved because this controller stays enabled.
        /// </summary>
        private void ShowGameViews()
        {
            headerView.gameObject.SetActive(true);
            boardView.gameObject.SetActive(true);

            headerView.DOFade(1, 0.3f);
            boardView.DOFade(1, 0.3f);
            
            StartGame(false, true);
        }

        #endregion

        #region ICharactersBoardListener

        /// <summary>
        /// Called by the board for each finished selection. It updates the wrong-try counters and
        /// sound, and returns the result for the board to use.
        /// </summary>
        public SelectWordResult OnWordSelected(SelectedWordController selectedWordController)
        {
            string selectedWord = selectedWordController.SelectedWord();
            SelectWordResult selectWordResult = CheckSelectedWord(selectedWordController);

            // The tutorial is redrawn after every selection so that it points at the next
            // unguessed word.
            if (_levelInfo.IsTutorialLevel)
            {
                charactersBoardController.ShowTutorial(wordsListController.GetFirstUnguessedWord());
            }

            switch (selectWordResult)
            {
                case SelectWordResult.None:
                    break;
                case SelectWordResult.Found:
                    _lastTriedWord = string.Empty;
                    _lastTriedWordCount = 0;
                    _triesWordCount = 0;

                    hintTutorialCursorView.gameObject.SetActive(false);
                    Singleton<SoundController>.Instance.PlaySelectWordSuccessSound();
                    break;
                case SelectWordResult.NotFound:
                    // After enough wrong words, and only while the hints tutorial is unseen, the
                    // hint cursor appears and the counter starts again.
                    _triesWordCount++;
                    if (_triesWordCount >= Consts.HintsTutorialMaxTryWrongWordCount && !PlayerSettings.Instance.IsHintsTutorialShown)
                    {
                        _triesWordCount = 0;
                        hintTutorialCursorView.gameObject.SetActive(true);
                    }

                    // Counts consecutive tries of the same wrong word. With a maximum of 2, the
                    // third try in a row shows the no-word dialog and resets the count.
                    if (_lastTriedWord.Equals(selectedWord.ToLower()))
                    {
                        ++_lastTriedWordCount;
                    }
                    else
                    {
                        _lastTriedWord = selectedWord.ToLower();
                        _lastTriedWordCount = 1;
                    }
                    if (_lastTriedWordCount > Consts.MaxTryWrongWordCount)
                    {
                        Singleton<DialogsManager>.Instance.ShowInfoDialog(
                            LocalizedStringHelper.Instance.LocalizedString("Dialog.Warning.Title"),
                            string.Format(LocalizedStringHelper.Instance.LocalizedString("Game.NoWord"), selectedWord.ToUpper()));
                        _lastTriedWord = string.Empty;
                        _lastTriedWordCount = 0;
                    }
                    Singleton<SoundController>.Instance.PlaySelectWordFailedSound();
                    break;
                case SelectWordResult.AlreadyFound:
                    _lastTriedWord = string.Empty;
                    _lastTriedWordCount = 0;
                    _triesWordCount = 0;

                    wordsListController.OnWordAlreadyFound(selectedWord);
                    Singleton<SoundController>.Instance.PlaySelectWordAlreadyFoundSound();
                    break;
                case SelectWordResult.ExtraWord:
                    _lastTriedWord = string.Empty;
                    _lastTriedWordCount = 0;
                    _triesWordCount = 0;

                    Singleton<SoundController>.Instance.PlaySelectWordSuccessSound();
                    break;
                default:
                    // Each new SelectWordResult value has to be handled here, or this throws.
                    throw new ArgumentOutOfRangeException();
            }

            return selectWordResult;
        }

        /// <summary>
        /// Checks in this order: already found, level word, extra dictionary word, miss. It also
        /// releases or accepts the selected characters and saves state for each hit.
        /// </summary>
        private SelectWordResult CheckSelectedWord(
            SelectedWordController selectedWordController)
        {
            string selectedWord = selectedWordController.SelectedWord().ToLower();

            if (_alreadyFoundWords.Contains(selectedWord))
            {
                selectedWordController.ReleaseCharacters(SelectWordResult.AlreadyFound,
                    Singleton<ColorTheme>.Instance.GetSelectWordResultColor(SelectWordResult.AlreadyFound));

                return SelectWordResult.AlreadyFound;
            }

            foreach (WordInfo wordInfo in _levelInfo.Words)
            {
                if (String.Compare(wordInfo.Word, selectedWord, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A null controller skips this entry so that another matching entry in the
                    // list can still be tried.
                    WordController wordController = wordsListController.GetGuessWord(wordInfo);
                    if (wordController == null)
                    {
                        continue;
                    }

                    wordController.OnGuess();
                    // _levelComplete is set at once, but OnLevelComplete runs 0.3 s later, either
                    // as the quest energy callback or directly.
                    if (wordsListController.IsAllWordsGuessed())
                    {
                        _levelComplete = true;
                        Singleton<AdsController>.Instance.HideBannerAd();
                        UpdateRewardedHintButtonState();
                    }

                    System.Action onLevelComplete = () => { DOTween.Sequence().InsertCallback(0.3f, OnLevelComplete); };

                    if (_isScoringLevel)
                    {
                        questProgressView.CollectEnergy(QuestProgressView.EnergySource.GuessedWord,
                                                        charactersBoardController.selectedWordController.transform.position,
                                                        wordsListController.IsAllWordsGuessed()? onLevelComplete : null);
                    }
                    else if (wordsListController.IsAllWordsGuessed())
                    {
                        onLevelComplete();
                    }

                    // Advances the path colour for the next word; with 4 colours the index runs 0,
                    // 1, 2, 3, 0.
                    _currentWordColorId = (_currentWordColorId + 1) % wordColors.Length;
                    charactersBoardController.pathDrawer.color = wordColors[_currentWordColorId];
                    _alreadyFoundWords.Add(selectedWord);
                    selectedWordController.AcceptWord(wordController,
                        Singleton<ColorTheme>.Instance.GetSelectWordResultColor(SelectWordResult.Found));
                    SaveGameState();

                    return SelectWordResult.Found;
                }
            }

            // Extra words must reach the minimum length and be in the level dictionary. They are
            // recorded as found so that a repeat gives AlreadyFound.
            if (selectedWord.Length >= Consts.MinExtraWordLength && _levelInfo.IsWordInDictionary(selectedWord))
            {
                _alreadyFoundWords.Add(selectedWord);

                System.Action tutorialCompleteCallback = () =>
                    {
                        if (_isScoringLevel)
                        {
                            questProgressView.CollectEnergy(QuestProgressView.EnergySource.ExtraWord,
                                                            charactersBoardController.selectedWordController.transform.position,
                                                            null, 0.6f);
                        }
                        selectedWordController.ReleaseCharacters(SelectWordResult.ExtraWord,
                            Singleton<ColorTheme>.Instance.GetSelectWordResultColor(SelectWordResult.ExtraWord));
                    };

                // The first extra word ever shows a tutorial dialog, and the characters are
                // released only when it closes; later extra words release at once.
                if (!PlayerSettings.Instance.IsExtraWordsTutorialShown)
                {
                    PlayerSettings.Instance.IsExtraWordsTutorialShown = true;
                    Singleton<DialogsManager>.Instance.ShowTutorialInfoDialog(
                                        LocalizedStringHelper.Instance.LocalizedString("Tutorial.Game.ExtraWord"),
                                        LocalizedStringHelper.Instance.LocalizedString("Tutorial.Continue"),
                                        tutorialCompleteCallback);
                }
                else
                {
                    tutorialCompleteCallback();
                }

                SaveGameState();
                return SelectWordResult.ExtraWord;
            }

            selectedWordController.ReleaseCharacters(SelectWordResult.NotFound,
                Singleton<ColorTheme>.Instance.GetSelectWordResultColor(SelectWordResult.NotFound));

            return SelectWordResult.NotFound;
        }

        /// <summary>
        /// Saves as found words joined by ';', then '\n', then the words list state. Finding "cat"
        /// and "dog" gives "cat;dog\n" followed by that state, stored under the current pack.
        /// </summary>
        private void SaveGameState()
        {
            var stringBuilder = new StringBuilder();
            foreach (string alreadyFoundWord in _alreadyFoundWords)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(";");
                }

                stringBuilder.Append(alreadyFoundWord);
            }

            stringBuilder.Append("\n").Append(wordsListController.GetWordsListState());

            PlayerSettings.Instance.SetBoardState(_packId, stringBuilder.ToString());
        }

        /// <summary>
        /// Returns a new list of the same WordInfo objects, so setting IsGuessed and HintPosition
        /// also changes the entries in _levelInfo.Words. If the saved string does not split into
        /// exactly two parts, for example when it is empty, the list comes back unchanged.
        /// </summary>
        private List<WordInfo> LoadGameState(List<WordInfo> wordInfos)
        {
            var result = new List<WordInfo>(wordInfos);
            string[] boardState = PlayerSettings.Instance.GetBoardState(_packId).Split('\n');
            if (boardState.Length != 2)
            {
                return result;
            }

            _alreadyFoundWords.AddRange(boardState[0].Split(';'));

            string[] wordsHintPositions = boardState[1].Split(';');
            // The second part is read as word;position pairs; "cat;3;dog;0" gives hint position 3
            // for cat and 0 for dog.
            for (int i = 0; i < wordsHintPositions.Length; i += 2)
            {
                string hintWord = wordsHintPositions[i];

                int hintPosition = Int32.Parse(wordsHintPositions[i + 1]);

                WordInfo hintedWord = null;
                foreach (WordInfo wordInfo in result)
                {
                    if (String.Compare(hintWord, wordInfo.Word, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        hintedWord = wordInfo;
                        break;
                    }
                }

                // Saved words not found in this level's list are skipped.
                if (hintedWord == null)
                {
                    continue;
                }

                // The guessed flag comes from the restored found-word list, so it survives a
                // restart even for words whose letters were hinted.
                hintedWord.IsGuessed = _alreadyFoundWords.Contains(hintWord);
                hintedWord.HintPosition = hintPosition;
            }

            return result;
        }

        #endregion
    }
}
