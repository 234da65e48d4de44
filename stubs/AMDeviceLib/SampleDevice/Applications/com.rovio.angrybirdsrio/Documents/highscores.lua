highscores = {
	["1-1"] = { score = 41200, stars = 3 },
}
