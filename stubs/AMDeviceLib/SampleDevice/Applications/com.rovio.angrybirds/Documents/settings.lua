settings = { musicEnabled = true, soundEnabled = true }
