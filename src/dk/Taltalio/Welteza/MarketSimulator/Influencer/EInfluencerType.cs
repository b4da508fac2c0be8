namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
  /// <summary>
  /// Each kind names one contribution to a simulated stock price.
  /// </summary>
  public enum EInfluencerType
  {
    basic,  //External to technical analysis such as opinions and knowledge.
    news,   //Whether XYZ corp is mentioned in a newspaper article.
    supplyDemand,
    random,  //Contribution of random effects.
  }
}
