/* Not a stand-in: a fix for libfaketime 0.9.10 (Debian package faketime) on this machine, where its
 * pthread_cond_timedwait returns at once, so every Thread.Sleep and timed wait of a .NET program run
 * under faketime ends immediately. Preloaded before libfaketime (with FAKETIME_DONT_FAKE_MONOTONIC=1,
 * so the deadlines .NET computes are on the real monotonic clock), it hands the wait to the C library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

int pthread_cond_timedwait(pthread_cond_t *cond, pthread_mutex_t *mutex, const struct timespec *abstime)
{
    static int (*wait)(pthread_cond_t *, pthread_mutex_t *, const struct timespec *);
    if (!wait)
        wait = dlsym(dlopen("libc.so.6", RTLD_LAZY | RTLD_NOLOAD), "pthread_cond_timedwait");
    return wait(cond, mutex, abstime);
}
