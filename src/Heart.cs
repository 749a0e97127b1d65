using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Heart : MonoBehaviour {

    // bar represent the array current score, the bar must count 20 unit
    public const int goals = 20;

    // the heart bar
    private GameObject bar;

    private GameObject rewardButton;

    // card container
    private WinCardsContainer winCards;
    // text score
    private Text scoreText;

    private ParticleSystem heartParticle;
    
    // origin positions
    private Vector3 originPosition;
    private Vector3 originPositionHeart;

    // duration in second of the animation of the bar
    const float moveBarByOneUnitDuration = 0.1f;

    // Use this for initialization
    void Awake() {
        bar = GameObject.Find("HeartCol");
        scoreText = GameObject.Find("Score").GetComponent<Text>();
        winCards = GameObject.Find("CardsContainer").GetComponent<WinCardsContainer>();
        heartParticle = GameObject.Find("HearthParticle").GetComponent<ParticleSystem>();
        rewardButton = GameObject.Find("Reward");

        originPosition = bar.transform.localPosition;
        originPositionHeart = heartParticle.transform.position;
        
    }

    public IEnumerator ChargeBar(int score){
        // Leftover points from earlier rounds, below one full heart, stored by the loop's final
        // save.
        int oldScore = PlayerPrefs.GetInt("Score", 0);

        string[] cardsName = new string[]{};

        Debug.Log("basicCards: " + PlayerPrefs.GetInt("basicCardsUnlocked"));
        
        var isGameUnlocked = PlayerPrefs.GetInt("unlockGame");

        // create cards container
        if((isGameUnlocked == 1 && !CardsManager.isAllCardsUnlocked())// unlocked all cards of the game player can get all cards
                || (isGameUnlocked == 0 && (PlayerPrefs.GetInt("basicCardsUnlocked") <= 2)) // unlocked only first games player can play two games
        ){
            // One card per full heart: e.g. old 15 plus new 27 gives 42 / 20 = 2 cards.
            cardsName = new string[(score + oldScore) / goals];
            for(int i = 0; i < cardsName.Length; i++){
                cardsName[i] = CardsManager.UnlockNextCard();
            }
        }
        
        StartCoroutine(DecreaseScore());
        // Waits for the card layout before the bar animates, while the score counter drains in
        // parallel.
        yield return StartCoroutine(winCards.SetLayoutCards((score + oldScore) / goals));

        // start animation of the heart shape, oldScore charge the bar base on the old score
        float barHeight = bar.GetComponent<RectTransform>().rect.size.y;
        // Each point raises the bar by one twentieth of its height, matching goals.
        float step = barHeight / goals;

        bar.transform.localPosition = new Vector3(0f, originPosition.y + (oldScore * (step)), 0.0f);

        int currentScore = oldScore;
        int indexCard = 0;
        for(int j = 0; j < score; j++){
            currentScore++;
            bar.transform.DOBlendableLocalMoveBy(new Vector3(0.0f, step ,0.0f), moveBarByOneUnitDuration);

            yield return new WaitForSeconds(moveBarByOneUnitDuration);
            // if the heart charged
            if(currentScore == goals){
                bar.transform.localPosition = originPosition;
                
                // generate a card and play it's animation
                if((isGameUnlocked == 1 && !CardsManager.isAllCardsUnlocked())// unlocked all cards of the game player can get all cards
                || (isGameUnlocked == 0 && (PlayerPrefs.GetInt("basicCardsUnlocked") <= 3) && cardsName.Length > 0)){ // unlocked only first 2/3 games
                        StartCoroutine(winCards.CardsAnimation(indexCard, cardsName[indexCard]));
                }
                indexCard++;
                currentScore = 0;
                rewardButton.SetActive(true);
            }
        }
        // end of heart shape chare
        PlayerPrefs.SetInt("Score", currentScore);
    }

    private IEnumerator DecreaseScore(){
        int scoreCount = 0;
        // Non-numeric score text skips the drain and particle entirely.
        if(int.TryParse(scoreText.text, out scoreCount)){
            heartParticle.Play();
			heartParticle.transform.DOMove(Vector3.zero, 1.2f).OnComplete(() => {
				heartParticle.Stop();
                heartParticle.transform.position = originPositionHeart;
			});
            int scoreToDec = scoreCount;
            var wait = new WaitForSeconds(moveBarByOneUnitDuration);
            
            // Decrements once per bar step, so the counter falls in time with the bar rising.
            for(int i = 0; i < scoreCount; i++){
                yield return wait;
                SoundManager.sharedInstance.PlayFromContainerSounds("ws_charging", false);
                scoreToDec--;
                
                scoreText.text = scoreToDec.ToString();
            }

        }
        yield return null;
    }
    public void ResetWinScreenCardStatus(){
        winCards.Destroy();
    }
}
