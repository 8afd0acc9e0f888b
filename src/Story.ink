VAR next_time = 2000
VAR jose_dead = 0
VAR helena_dead = 0
VAR family_inactive = 0
VAR nekane_arrested = 0
VAR nekane_dead = 0
VAR ekaitz_arrested = 0
VAR ekaitz_dead = 0
VAR alejandro_played = 0

The lights go out across the old town. Jose and Helena are still outside.
* [Run to Jose] Helena waits too long by the river.
	~ helena_dead = 1
* [Run to Helena] Jose is left alone in the square.
	~ jose_dead = 1
* [Stay at home] The family bolts the door and waits.
	~ family_inactive = 1
- ~ next_time = 2007
Sirens come up the hill. Nekane knocks at the back door.
* [Hide Nekane] She sleeps under the stairs.
* [Send her away] She is stopped at the corner.
	~ nekane_arrested = 1
- ~ next_time = 2008
Smoke rises over the bridge.
* [Cross the bridge] Helena does not come back.
	~ helena_dead = 1
* [Turn back] The bridge falls behind you.
- ~ next_time = 2010
Ekaitz and Nekane argue in the dark.
* [Follow Nekane] A shot rings out and Nekane falls.
	~ nekane_dead = 1
* [Follow Ekaitz] Ekaitz is taken by the guards.
	~ ekaitz_arrested = 1
- ~ next_time = 2011
Alejandro sits alone on the steps with his old guitar.
* [Play with Alejandro] The two of you play until the lights come back.
	~ alejandro_played = 1
* [Look for Ekaitz] You find Ekaitz too late.
	~ ekaitz_dead = 1
- ~ next_time = 2012
The night is over.
* [Close the book] THE END
-> END
