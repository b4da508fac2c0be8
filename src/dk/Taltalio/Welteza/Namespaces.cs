// Namespaces the code imports (Stock.cs, StockDictionary.cs, StockPaperAutomat.cs, UnlocksController.cs) and nothing declares.
namespace dk.Taltalio.Welteza.SpaceSim { }
namespace dk.Taltalio.Welteza.Enums { }
