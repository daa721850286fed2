global using ETweenMode = TweenMode;
