/*
 * Shared transition instances plus shortcuts that hand them to GameController.instance. Each To
 * method calls NextView and each Replace method calls ReplaceView, passing the matching
 * transition, the target state and an optional restore action. Back and BackInstant forward to
 * ViewBack and ViewBackInstant.
 */
using System;

namespace scene.transitions {
    public static class Transitions {

        /// <summary>
        /// The transition classes hold no fields, so one instance of each can be shared by every
        /// call.
        /// </summary>
        public static readonly ITransition FADE_AND_PAN = new FadeAndPanTransition();
        public static readonly ITransition FADE = new FadeTransition();
        public static readonly ITransition INSTANT = new InstantTransition();
        public static readonly ITransition PAN = new PanTransition();

        /// <summary>
        /// customRestoreAction is passed through unchanged and may be left null.
        /// </summary>
        public static void FadeAndPanTo(IViewState target, Action customRestoreAction = null)
        => GameController.instance.NextView(FADE_AND_PAN, target, customRestoreAction);

        public static void FadeAndPanReplace(IViewState target, Action customRestoreAction = null)
            => GameController.instance.ReplaceView(FADE_AND_PAN, target, customRestoreAction);

        public static void FadeTo(IViewState target, Action customRestoreAction = null)
        => GameController.instance.NextView(FADE, target, customRestoreAction);

        public static void FadeReplace(IViewState target, Action customRestoreAction = null)
            => GameController.instance.ReplaceView(FADE, target, customRestoreAction);

        public static void InstantTo(IViewState target, Action customRestoreAction = null)
        => GameController.instance.NextView(INSTANT, target, customRestoreAction);
        
        public static void InstantReplace(IViewState target, Action customRestoreAction = null)
            => GameController.instance.ReplaceView(INSTANT, target, customRestoreAction);
        
        public static void PanTo(IViewState target, Action customRestoreAction = null)
        => GameController.instance.NextView(PAN, target, customRestoreAction);
        
        public static void PanReplace(IViewState target, Action customRestoreAction = null)
            => GameController.instance.ReplaceView(PAN, target, customRestoreAction);
        
        /// <summary>
        /// Takes any ITransition, so one of the shared instances above or another implementation
        /// works.
        /// </summary>
        public static void Back(ITransition transition) => GameController.instance.ViewBack(transition);
        public static void BackInstant() => GameController.instance.ViewBackInstant();
    }
}
