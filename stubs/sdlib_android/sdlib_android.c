/*
 * Stand-in for the device's sound library (the native "sdlib_android" that EvlarexBridge calls),
 * which can't be had here. It keeps the banks it is given and the sounds made from them by id, and
 * answers whether a sound plays; nothing is heard, and the bank's data is not read. So a started
 * sound plays until it is stopped (or its bank removed); a stop with a fade time ends when that time
 * has passed on the machine's clock, which stands still while the system is suspended.
 * Game.csproj builds it with the machine's C compiler into libsdlib_android.so beside the game.
 */
#include <stdlib.h>
#include <time.h>

enum { MADE, PLAYING, FADING, ENDED };

typedef struct {
	int bank;
	int state;
	long long end; /* FADING: when the fade ends (ms) */
} Sound;

static int created;
static void **banks; /* bank id -> data (NULL once removed) */
static int bankNum;
static Sound *sounds; /* sound id -> sound */
static int soundNum;
static long long suspendedAt = -1;

static long long now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

static Sound *sound(int id)
{
	return (id >= 0 && id < soundNum) ? &sounds[id] : NULL;
}

int SdSoundSystem_Create(const char *config)
{
	created = 1;
	return 0;
}

int SdSoundSystem_SetAssetManagerFromJava(void *assetMgr)
{
	return 0;
}

int SdSoundSystem_Suspend(void)
{
	if (suspendedAt < 0) suspendedAt = now();
	return 0;
}

int SdSoundSystem_Resume(void)
{
	if (suspendedAt < 0) return 0;
	long long held = now() - suspendedAt;
	for (int i = 0; i < soundNum; i++) {
		if (sounds[i].state == FADING) sounds[i].end += held;
	}
	suspendedAt = -1;
	return 0;
}

int SdSoundSystem_AddData(void *akb)
{
	if (!created || akb == NULL) return -1;
	banks = realloc(banks, (bankNum + 1) * sizeof(void *));
	banks[bankNum] = akb;
	return bankNum++;
}

int SdSoundSystem_RemoveData(int bankID)
{
	if (bankID < 0 || bankID >= bankNum || banks[bankID] == NULL) return -1;
	banks[bankID] = NULL;
	for (int i = 0; i < soundNum; i++) {
		if (sounds[i].bank == bankID) sounds[i].state = ENDED;
	}
	return 0;
}

int SdSoundSystem_CreateSound(int bankID, int soundIndex)
{
	if (bankID < 0 || bankID >= bankNum || banks[bankID] == NULL) return -1;
	sounds = realloc(sounds, (soundNum + 1) * sizeof(Sound));
	sounds[soundNum] = (Sound){ bankID, MADE, 0 };
	return soundNum++;
}

int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec)
{
	Sound *s = sound(soundID);
	if (s == NULL || s->state != MADE) return -1;
	s->state = PLAYING;
	return 0;
}

int SdSoundSystem_SoundCtrl_StartFadeIn(int soundID, int transTimeMSec, float initVolume, float targetVolume, int offsetTimeMSec)
{
	return SdSoundSystem_SoundCtrl_Start(soundID, 0);
}

void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec)
{
	Sound *s = sound(soundID);
	if (s == NULL || s->state == ENDED) return;
	if (transTimeMSec <= 0 || s->state == MADE) {
		s->state = ENDED;
	} else if (s->state == PLAYING) {
		s->state = FADING;
		s->end = (suspendedAt < 0 ? now() : suspendedAt) + transTimeMSec;
	}
}

int SdSoundSystem_SoundCtrl_IsExist(int soundID)
{
	Sound *s = sound(soundID);
	if (s == NULL) return 0;
	if (s->state == FADING && suspendedAt < 0 && now() >= s->end) s->state = ENDED;
	return s->state == PLAYING || s->state == FADING;
}
