settings = { musicEnabled = false, soundEnabled = true }
