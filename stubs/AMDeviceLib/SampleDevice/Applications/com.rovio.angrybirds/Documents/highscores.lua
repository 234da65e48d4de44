highscores = {
	["1-1"] = { score = 32860, stars = 3 },
	["1-2"] = { score = 51450, stars = 2 },
}
