/*
 * Builds the trading controls inside the TradingSessionUI: the finance ledger, the total-balance
 * and money-available meters, the share count, the goal text, the transact buttons with their
 * states, and the stock paper automat, each handed to the TradingSessionUI. Buttons puts four
 * one-share buttons, two all-at-once buttons and three states on one TransactButtons object, and
 * every state and the controller receive the same button instances. Meter, StockAmount, OneShare
 * and OutOfFunds are helpers that each create one child and wire its fields. StockAmount is used
 * both for the session and inside the StockPaper prefab.
 */
using TransactUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The transact buttons, the finance and the counters of the TradingSessionUI prefab.
    /// </summary>
    public static class TradingTransactPart
    {
        public static void Build(GameObject sessionUI)
        {
            TradingSessionUI ui = sessionUI.GetComponent<TradingSessionUI>();

            // The ledger; its TransactionUI is the chart part's, built before this part.
            TradingSessionFinance finance = SceneTools.UI("Finance", sessionUI.transform, typeof(TradingSessionFinance)).GetComponent<TradingSessionFinance>();
            // The true argument includes inactive objects in the search; the first TransactionUI
            // found under the session UI is used, and it is null if the chart part has not run.
            SceneTools.Set(finance, "transactionUI", sessionUI.GetComponentInChildren<TransactionUI>(true));
            SceneTools.Set(finance, "tradingSessionUI", ui);
            SceneTools.Set(ui, "tradingSessionFinance", finance);

            TotalBalance totalBalance = SceneTools.UI("TotalBalance", sessionUI.transform, typeof(TotalBalance)).GetComponent<TotalBalance>();
            SceneTools.Set(totalBalance, "text", SceneTools.UI("Text", totalBalance.transform, typeof(Text)).GetComponent<Text>());
            // Each balance display gets a Text child and its own 20 by 100 Meter child.
            SceneTools.Set(totalBalance, "rectTransform", Meter(totalBalance.transform));
            SceneTools.Set(ui, "totalBalance", totalBalance);

            MoneyAvailable moneyAvailable = SceneTools.UI("MoneyAvailable", sessionUI.transform, typeof(MoneyAvailable)).GetComponent<MoneyAvailable>();
            SceneTools.Set(moneyAvailable, "text", SceneTools.UI("Text", moneyAvailable.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(moneyAvailable, "rectTransform", Meter(moneyAvailable.transform));
            SceneTools.Set(ui, "moneyAvailable", moneyAvailable);

            // This StockAmount sits directly under the session UI; the StockPaper prefab below
            // builds another one of its own.
            SceneTools.Set(ui, "currentStockAmountO", StockAmount(sessionUI.transform));

            GameObject howClose = SceneTools.UI("HowCloseToGoal", sessionUI.transform, typeof(Text), typeof(CurrentHowCloseToGoalO));
            SceneTools.Set(howClose.GetComponent<CurrentHowCloseToGoalO>(), "defaultUIId", "goal_left");
            SceneTools.Set(howClose.GetComponent<CurrentHowCloseToGoalO>(), "successUIId", "goal_reached");
            SceneTools.Set(howClose.GetComponent<CurrentHowCloseToGoalO>(), "text", howClose.GetComponent<Text>());
            // This fetches the same TradingSessionUI already held in ui, so the goal text is wired
            // to that same component.
            SceneTools.Set(sessionUI.GetComponent<TradingSessionUI>(), "currentHowCloseToGoalO", howClose.GetComponent<CurrentHowCloseToGoalO>());

            SceneTools.Set(ui, "transactButtonController", Buttons(sessionUI.transform, ui));

            // The StockPaper prefab is made and registered only when none exists, so later builds
            // hand the automat the one registered first.
            if (EngineHost.GetPrefab("StockPaper") == null)
            {
                GameObject paper = SceneTools.UI("StockPaper", null, typeof(Image), typeof(StockPaper));
                StockPaper stockPaper = paper.GetComponent<StockPaper>();
                SceneTools.Set(stockPaper, "bgImage", paper.GetComponent<Image>());
                // frames and frameImages are both one entry long: one new Sprite and the Image of
                // a single Frame child.
                SceneTools.Set(stockPaper, "frames", new Sprite[] { new Sprite() });
                SceneTools.Set(stockPaper, "frameImages", new Image[] { SceneTools.UI("Frame", paper.transform, typeof(Image)).GetComponent<Image>() });
                SceneTools.Set(stockPaper, "rectTransform", paper.GetComponent<RectTransform>());
                SceneTools.Set(stockPaper, "currentStockAmount", StockAmount(paper.transform));
                EngineHost.RegisterPrefab("StockPaper", paper);
            }
            StockPaperAutomat automat = SceneTools.UI("StockPapers", sessionUI.transform, typeof(StockPaperAutomat)).GetComponent<StockPaperAutomat>();
            SceneTools.Set(automat, "stockPaperPrefab", EngineHost.GetPrefab("StockPaper"));
            SceneTools.Set(ui, "stockPaperAutomat", automat);
        }

        /// <summary>The mask a balance meter scales, at its full height.</summary>
        private static RectTransform Meter(Transform parent)
        {
            RectTransform meter = SceneTools.UI("Meter", parent).GetComponent<RectTransform>();
            // The meter is 20 wide and 100 tall, and 100 is the full height the summary refers to.
            meter.sizeDelta = new Vector2(20f, 100f);
            return meter;
        }

        /// <summary>The count of shares held or shorted and its words.</summary>
        private static CurrentStockAmountO StockAmount(Transform parent)
        {
            // The count and its words are two separate Text children, named Amount and Text.
            CurrentStockAmountO amount = SceneTools.UI("StockAmount", parent, typeof(CurrentStockAmountO)).GetComponent<CurrentStockAmountO>();
            SceneTools.Set(amount, "amountText", SceneTools.UI("Amount", amount.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(amount, "textText", SceneTools.UI("Text", amount.transform, typeof(Text)).GetComponent<Text>());
            return amount;
        }

        /// <summary>
        /// The one-share buttons (fired by a RapidFireButton, labelled by their SetText), the out-of-funds markers beside
        /// the buy and short buttons, the sell-all and buy-back-all buttons, and the three states that show them.
        /// </summary>
        private static TransactButtonController Buttons(Transform parent, TradingSessionUI ui)
        {
            // One object holds the StateSwitcher, the three states and the controller, so all of
            // them are fetched from go with GetComponent.
            GameObject go = SceneTools.UI("TransactButtons", parent, typeof(MStates.StateSwitcher), typeof(NoStocks), typeof(Longing), typeof(Shorting), typeof(TransactButtonController));
            LongBuy longBuy = OneShare<LongBuy>("LongBuy", go.transform, ui, "long_buy");
            // Only the buy and short buttons get an out-of-funds marker, and both markers are
            // siblings of the buttons under TransactButtons.
            SceneTools.Set(longBuy, "outOfFonds", OutOfFunds("LongBuyOutOfFunds", go.transform));
            LongSell longSell = OneShare<LongSell>("LongSell", go.transform, ui, "long_sell");
            ShortSell shortSell = OneShare<ShortSell>("ShortSell", go.transform, ui, "short_sell");
            SceneTools.Set(shortSell, "outOfFonds", OutOfFunds("ShortSellOutOfFunds", go.transform));
            ShortBuy shortBuy = OneShare<ShortBuy>("ShortBuy", go.transform, ui, "short_buy");

            LongSellAll longSellAll = MainScene.Button("LongSellAll", go.transform, "long_sell_all").gameObject.AddComponent<LongSellAll>();
            SceneTools.Set(longSellAll, "tradingSessionUI", ui);
            // The all-at-once buttons call Transact through an onClick listener added with
            // UnityEventTools.AddPersistentListener, while the one-share buttons each carry a
            // RapidFireButton instead.
            UnityEventTools.AddPersistentListener(longSellAll.GetComponent<Button>().onClick, longSellAll.Transact);
            ShortBuyAll shortBuyAll = MainScene.Button("ShortBuyAll", go.transform, "short_buy_all").gameObject.AddComponent<ShortBuyAll>();
            SceneTools.Set(shortBuyAll, "tradingSessionUI", ui);
            UnityEventTools.AddPersistentListener(shortBuyAll.GetComponent<Button>().onClick, shortBuyAll.Transact);

            // NoStocks, Longing and Shorting each receive all six buttons, so every state holds a
            // reference to every button.
            foreach (MStates.State state in new MStates.State[] { go.GetComponent<NoStocks>(), go.GetComponent<Longing>(), go.GetComponent<Shorting>() })
            {
                SceneTools.Set(state, "longBuy", longBuy);
                SceneTools.Set(state, "shortBuy", shortBuy);
                SceneTools.Set(state, "shortSell", shortSell);
                SceneTools.Set(state, "longSell", longSell);
                SceneTools.Set(state, "shortBuyAll", shortBuyAll);
                SceneTools.Set(state, "longSellAll", longSellAll);
            }

            // The controller gets the states and the four one-share buttons; the two all-at-once
            // buttons are not given to it here, and only the states hold them.
            TransactButtonController controller = go.GetComponent<TransactButtonController>();
            SceneTools.Set(controller, "tradingSessionUI", ui);
            SceneTools.Set(controller, "stateSwitcher", go.GetComponent<MStates.StateSwitcher>());
            SceneTools.Set(controller, "noStocks", go.GetComponent<NoStocks>());
            SceneTools.Set(controller, "longing", go.GetComponent<Longing>());
            SceneTools.Set(controller, "shorting", go.GetComponent<Shorting>());
            SceneTools.Set(controller, "longBuy", longBuy);
            SceneTools.Set(controller, "shortBuy", shortBuy);
            SceneTools.Set(controller, "shortSell", shortSell);
            SceneTools.Set(controller, "longSell", longSell);
            return controller;
        }

        /// <summary>A button of one share: the transact component, its RapidFireButton and the Text its SetText fills from uiID.</summary>
        private static T OneShare<T>(string name, Transform parent, TradingSessionUI ui, string uiID) where T : Component
        {
            // typeof(T) is added beside RapidFireButton, and each T used here is given the same
            // four fields: uiID, buttonText, tradingSessionUI and rapidFireButton.
            GameObject go = SceneTools.UI(name, parent, typeof(RapidFireButton), typeof(T));
            T button = go.GetComponent<T>();
            SceneTools.Set(button, "uiID", uiID);
            SceneTools.Set(button, "buttonText", SceneTools.UI("Text", go.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(button, "tradingSessionUI", ui);
            SceneTools.Set(button, "rapidFireButton", go.GetComponent<RapidFireButton>());
            return button;
        }

        /// <summary>The marker a buy or short button swaps itself for when the available money is below zero.</summary>
        private static GameObject OutOfFunds(string name, Transform parent)
        {
            GameObject go = SceneTools.UI(name, parent);
            TitleScreenPart.Label(go.transform, "out_of_funds");
            // Built inactive, so the marker stays hidden until its button swaps it in.
            go.SetActive(false);
            return go;
        }
    }
}
