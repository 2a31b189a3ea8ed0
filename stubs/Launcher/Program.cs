// Stand-in for Android starting the app: creates the main activity and runs its OnCreate.
new Vallador.Droid.MainActivity().PerformCreate(null);
