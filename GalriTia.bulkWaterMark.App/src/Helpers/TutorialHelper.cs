/*
 * Singleton that holds the application's tutorials. It creates the list and builds the tutorial
 * set when it is first created. Other code adds tutorials through AddTutorial.
 */
using System.Collections.Generic;
using GalriTia.Common.Base;
using GalriTia.bulkWaterMark.App.Tutorials;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public class TutorialHelper : Singleton<TutorialHelper>
  {
    #region Properties

    public IList<Tutorial> Tutorials { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds the tutorial from its id and steps, then adds it to the shared list and returns it.
    /// </summary>
    public Tutorial AddTutorial(string id, params TutorialStep[] steps)
    {
      var tutorial = new Tutorial(id, steps);
      Tutorials.Add(tutorial);
      return tutorial;
    }


    #endregion

    #region Protected Methods

    protected override void OnCreated()
    {
      base.OnCreated();
      // The list is created before CreateTutorials runs, so any AddTutorial call made while the
      // set is built has a list to add to.
      Tutorials = new List<Tutorial>();

      GalriTia.bulkWaterMark.App.Tutorials.Tutorials.CreateTutorials();
    }


    #endregion

  }
}
