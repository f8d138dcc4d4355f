// Stand-in for Amazon S3 and the media host in front of its bucket (neither can be had here):
// starts s3rver (the npm package) on 127.0.0.1:<port>, with the app's placeholder keys, and
// loads each subfolder of <folder> into it as a bucket, so that the S3 client lists it and each
// file is served at /<bucket>/<key> for plain HTTP alike.
// Usage: node s3server.js <port> <folder>
const fs = require('fs');
const os = require('os');
const path = require('path');
const S3rver = require('s3rver');
const { DUMMY_ACCOUNT } = require('s3rver/lib/models/account');

const [port, folder] = process.argv.slice(2);
if (!port || !folder) {
  console.error('Usage: node s3server.js <port> <folder>');
  process.exit(1);
}

// Every file under the folder, as a path relative to it with '/' between parts.
function keys(root, dir = '') {
  return fs.readdirSync(path.join(root, dir), { withFileTypes: true }).flatMap(entry =>
    entry.isDirectory() ? keys(root, path.posix.join(dir, entry.name)) : [path.posix.join(dir, entry.name)]);
}

(async () => {
  DUMMY_ACCOUNT.createKeyPair('YOUR_AWS_ACCESS_KEY', 'YOUR_AWS_SECRET_KEY');
  const buckets = fs.readdirSync(folder).filter(name => fs.statSync(path.join(folder, name)).isDirectory());
  const server = new S3rver({
    address: '127.0.0.1',
    port: Number(port),
    silent: true,
    directory: fs.mkdtempSync(path.join(os.tmpdir(), 's3rver-')),
    resetOnClose: true,
    configureBuckets: buckets.map(name => ({ name })),
  });
  await server.run();
  for (const bucket of buckets) {
    for (const key of keys(path.join(folder, bucket))) {
      await fetch(`http://127.0.0.1:${port}/${bucket}/${key}`, { method: 'PUT', body: fs.readFileSync(path.join(folder, bucket, key)) });
    }
  }
  console.log(`S3 on 127.0.0.1:${port}, buckets from ${folder}`);
  process.on('SIGTERM', () => server.close().then(() => process.exit(0)));
})();
